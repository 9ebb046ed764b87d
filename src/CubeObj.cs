/*
 * Represents one cube in the 3D grid CubeSpawner.spawn.CubeGribScript and searches its six
 * neighbouring cells. The GetLeft, GetRight, GetForward, GetBack, GetTop and GetButtom searches
 * return neighbours of the same color and kind whose parent CubeParent is not yet flagged
 * isSelect, and set that flag as they take them, so repeated searches from different cubes gather
 * a group once. Type-8 cubes also pull in touching cubes and link to them through joinCubeList.
 * The Prop searches instead add touching cubes of another kind to the parent's PropList, and the
 * remaining methods play effects, hide the mesh, toggle the collider and flag clicks for the level
 * editor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RenriRen;

public class CubeObj : MonoBehaviour
{
    /// <summary>
    /// CubePosition holds grid coordinates; each component is cast to int to index CubeGribScript,
    /// so 3.9 reads as 3.
    /// </summary>
    public Cube cube;
    /// <summary>
    /// Although it is named like a collider, this is a MeshRenderer; ContinuityVanish turns it off
    /// to hide the cube before its effect plays.
    /// </summary>
    public MeshRenderer boxCollider;
    public GameObject box;
    /// <summary>
    /// Cubes linked to this one by Join; Join appends to both sides together, so each link shows up
    /// in both lists.
    /// </summary>
    public List<CubeObj> joinCubeList;
    /// <summary>
    /// 表示感应块
    /// </summary>
    public GameObject[] Trig;
    /// <summary>
    /// 特效
    /// </summary>
    public GameObject PlaceEffect, CommonVanishEffect, ContinuityEffect, LastEffect,ShanEffect;
    /// <summary>
    /// 方块类型  其他非0，快速  0，道具
    /// </summary>
    public int cubetype;

    /// <summary>
    /// Links this type-8 cube and a touching cube both ways, once however often the search runs.
    /// </summary>
    void Join(CubeObj tempCube)
    {
        // Only this side is checked; because Join always adds to both lists together, a link
        // recorded here is also recorded on the other cube.
        if (joinCubeList.Contains(tempCube)) return;
        tempCube.joinCubeList.Add(this);
        joinCubeList.Add(tempCube);
    }

    /// <summary>
    /// 得到左边边块集合
    /// </summary>
    public List<CubeObj> GetLeft()
    {
        // Despite the name, this reads the cell at x+1; GetRight reads x-1.
        List<CubeObj> list = new List<CubeObj>();
        // x runs from 0 to 19 here, so x+1 is at most 20, and the grid must accept 20 as an index
        // on every axis.
        if ((cube.CubePosition.x >= 0 && cube.CubePosition.x < 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x + 1, (int)cube.CubePosition.y, (int)cube.CubePosition.z];
            if (tempCube != null)
            {
                // A type-8 neighbour is taken by any non-8 cube whatever its color; if it also
                // passes the match below, the caller gets it twice.
                if (tempCube.cubetype == 8 && cubetype != 8)//参考对象类型为1  检测物为移动方块
                {
                    list.Add(tempCube);
                }
                // A match needs the same PrefabIndex (color) and PoolIndex (kind) and an unset
                // isSelect on the neighbour's parent. The flag belongs to that parent, so while it
                // stays set no cube under that parent is taken again.
                if ((tempCube.cube.PrefabIndex == cube.PrefabIndex) && (tempCube.cube.PoolIndex == cube.PoolIndex) && (!tempCube.transform.parent.GetComponent<CubeParent>().isSelect))
                {//检测物和被检测物相同
                    list.Add(tempCube);
                    tempCube.transform.parent.GetComponent<CubeParent>().isSelect = true;
                }
                else if (cubetype == 8)
                {
                    for (int i = 0; i < tempCube.joinCubeList.Count; i++)
                    {
                        list.Add(tempCube.joinCubeList[i]);
                    }
                    Join(tempCube);
                    list.Add(tempCube);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 得到右边边块集合
    /// </summary>
    public List<CubeObj> GetRight()
    {
        List<CubeObj> list = new List<CubeObj>();
        // Same rules as GetLeft, but reading x-1; x must be 1 to 20 so the index stays at 0 or
        // above.
        if (cube.CubePosition.x > 0 && cube.CubePosition.x <= 20)
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x - 1, (int)cube.CubePosition.y, (int)cube.CubePosition.z];
            if (tempCube != null)
            {
                if (tempCube.cubetype == 8 && cubetype != 8)//参考对象类型为1  检测物为移动方块
                {
                    list.Add(tempCube);
                }
                if ((tempCube.cube.PrefabIndex == cube.PrefabIndex) && (tempCube.cube.PoolIndex == cube.PoolIndex) && (!tempCube.transform.parent.GetComponent<CubeParent>().isSelect))
                {//检测物和被检测物相同
                    list.Add(tempCube);
                    tempCube.transform.parent.GetComponent<CubeParent>().isSelect = true;
                }
                else if (cubetype == 8)
                {
                    for (int i = 0; i < tempCube.joinCubeList.Count; i++)
                    {
                        list.Add(tempCube.joinCubeList[i]);
                    }
                    Join(tempCube);
                    list.Add(tempCube);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 得到前面边块集合
    /// </summary>
    public List<CubeObj> GetForward()
    {
        List<CubeObj> list = new List<CubeObj>();
        // Same rules as GetLeft along z, reading z+1 for z from 0 to 19.
        if ((cube.CubePosition.z >= 0 && cube.CubePosition.z < 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y, (int)cube.CubePosition.z + 1];
            if (tempCube != null)
            {
                if (tempCube.cubetype == 8 && cubetype != 8)//参考对象类型为1  检测物为移动方块
                {
                    list.Add(tempCube);
                }
                if ((tempCube.cube.PrefabIndex == cube.PrefabIndex) && (tempCube.cube.PoolIndex == cube.PoolIndex) && (!tempCube.transform.parent.GetComponent<CubeParent>().isSelect))
                {//检测物和被检测物相同
                    list.Add(tempCube);
                    tempCube.transform.parent.GetComponent<CubeParent>().isSelect = true;
                }
                else if (cubetype == 8)
                {
                    for (int i = 0; i < tempCube.joinCubeList.Count; i++)
                    {
                        list.Add(tempCube.joinCubeList[i]);
                    }
                    Join(tempCube);
                    list.Add(tempCube);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 得到后面边块集合
    /// </summary>
    public List<CubeObj> GetBack()
    {
        List<CubeObj> list = new List<CubeObj>();
        // Same rules as GetLeft along z, reading z-1 for z from 1 to 20.
        if ((cube.CubePosition.z > 0 && cube.CubePosition.z <= 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y, (int)cube.CubePosition.z - 1];
            if (tempCube != null)
            {
                if (tempCube.cubetype == 8 && cubetype != 8)//参考对象类型为1  检测物为移动方块
                {
                    list.Add(tempCube);
                }
                // Logs both color indices and the parent flag for every back neighbour found,
                // before the match test.
                Debug.Log(tempCube.cube.PrefabIndex +","+ cube.PrefabIndex + "," + tempCube.transform.parent.GetComponent<CubeParent>().isSelect);
                if ((tempCube.cube.PrefabIndex == cube.PrefabIndex) && (tempCube.cube.PoolIndex == cube.PoolIndex) && (!tempCube.transform.parent.GetComponent<CubeParent>().isSelect))
                {//检测物和被检测物相同
                    list.Add(tempCube);
                    tempCube.transform.parent.GetComponent<CubeParent>().isSelect = true;
                }
                else if (cubetype == 8)
                {
                    for (int i = 0; i < tempCube.joinCubeList.Count; i++)
                    {
                        list.Add(tempCube.joinCubeList[i]);
                    }
                    Join(tempCube);
                    list.Add(tempCube);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 得到头顶边块集合
    /// </summary>
    public List<CubeObj> GetTop()
    {
        List<CubeObj> list = new List<CubeObj>();
        // Same rules as GetLeft along y, reading the cell above at y+1 for y from 0 to 19.
        if ((cube.CubePosition.y >= 0 && cube.CubePosition.y < 20))
        {
            CubeObj tempCube =  CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y + 1, (int)cube.CubePosition.z] ;
            if (tempCube != null)
            {
                if (tempCube.cubetype == 8 && cubetype != 8)//参考对象类型为1  检测物为移动方块
                {
                    list.Add(tempCube);
                }
                if ((tempCube.cube.PrefabIndex == cube.PrefabIndex) && (tempCube.cube.PoolIndex == cube.PoolIndex) && (!tempCube.transform.parent.GetComponent<CubeParent>().isSelect))
                {//检测物和被检测物相同
                    list.Add(tempCube);
                    tempCube.transform.parent.GetComponent<CubeParent>().isSelect = true;
                }
                else if (cubetype == 8)
                {
                    for (int i = 0; i < tempCube.joinCubeList.Count; i++)
                    {
                        list.Add(tempCube.joinCubeList[i]);
                    }
                    Join(tempCube);
                    list.Add(tempCube);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 得到底部边块集合
    /// </summary>
    public List<CubeObj> GetButtom()
    {
        List<CubeObj> list = new List<CubeObj>();
        // Same rules as GetLeft along y, reading the cell below at y-1 for y from 1 to 20.
        if ((cube.CubePosition.y > 0 && cube.CubePosition.y <= 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y - 1, (int)cube.CubePosition.z];
            if (tempCube != null)
            {
                if (tempCube.cubetype == 8 && cubetype != 8)//参考对象类型为1  检测物为移动方块
                {
                    list.Add(tempCube);
                }
                if ((tempCube.cube.PrefabIndex == cube.PrefabIndex) && (tempCube.cube.PoolIndex == cube.PoolIndex) && (!tempCube.transform.parent.GetComponent<CubeParent>().isSelect))
                {//检测物和被检测物相同
                    list.Add(tempCube);
                    tempCube.transform.parent.GetComponent<CubeParent>().isSelect = true;
                }
                else if (cubetype == 8)
                {
                    for (int i = 0; i < tempCube.joinCubeList.Count; i++)
                    {
                        list.Add(tempCube.joinCubeList[i]);
                    }
                    Join(tempCube);
                    list.Add(tempCube);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 得到左边边块集合
    /// </summary>
    public void GetLeftProp()
    {
        // Unlike the match searches, this takes a neighbour of a different PoolIndex whatever its
        // color or type and stores its GameObject in the parent CubeParent's PropList. It skips
        // objects already listed, returns nothing and sets no flags.
        if ((cube.CubePosition.x >= 0 && cube.CubePosition.x < 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x + 1, (int)cube.CubePosition.y, (int)cube.CubePosition.z];
            if (tempCube != null && tempCube.cube.PoolIndex != cube.PoolIndex)
            {
                if (!transform.parent.GetComponent<CubeParent>().PropList.Contains(tempCube.gameObject))
                {
                    transform.parent.GetComponent<CubeParent>().PropList.Add(tempCube.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 得到右边边块集合
    /// </summary>
    public void GetRightProp()
    {
        // Mirror of GetLeftProp, reading x-1.
        if (cube.CubePosition.x > 0 && cube.CubePosition.x <= 20)
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x - 1, (int)cube.CubePosition.y, (int)cube.CubePosition.z];
            if (tempCube != null && tempCube.cube.PoolIndex != cube.PoolIndex)
            {
             
                    if (!transform.parent.GetComponent<CubeParent>().PropList.Contains(tempCube.gameObject))
                    {
                        transform.parent.GetComponent<CubeParent>().PropList.Add(tempCube.gameObject);
                    }
               
            }
        }
    }

    /// <summary>
    /// 得到前面边块集合
    /// </summary>
    public void GetForwardProp()
    {
        // Reads z+1 with the same rules as GetLeftProp.
        if ((cube.CubePosition.z >= 0 && cube.CubePosition.z < 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y, (int)cube.CubePosition.z + 1];
            if (tempCube != null && tempCube.cube.PoolIndex != cube.PoolIndex)
            {
                
                    if (!transform.parent.GetComponent<CubeParent>().PropList.Contains(tempCube.gameObject))
                    {
                        transform.parent.GetComponent<CubeParent>().PropList.Add(tempCube.gameObject);
                    }
                
            }
        }
    }

    /// <summary>
    /// 得到后面边块集合
    /// </summary>
    public void GetBackProp()
    {
        // Reads z-1 with the same rules as GetLeftProp.
        if ((cube.CubePosition.z > 0 && cube.CubePosition.z <= 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y, (int)cube.CubePosition.z - 1];
            if (tempCube != null && tempCube.cube.PoolIndex != cube.PoolIndex)
            {
                
                    if (!transform.parent.GetComponent<CubeParent>().PropList.Contains(tempCube.gameObject))
                    {
                        transform.parent.GetComponent<CubeParent>().PropList.Add(tempCube.gameObject);
                    }
               
            }
        }
    }

    /// <summary>
    /// 得到头顶边块集合
    /// </summary>
    public void GetTopProp()
    {
        // Reads y+1 with the same rules as GetLeftProp.
        if ((cube.CubePosition.y >= 0 && cube.CubePosition.y < 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y + 1, (int)cube.CubePosition.z];
            if (tempCube != null && tempCube.cube.PoolIndex != cube.PoolIndex)
            {
               
                    if (!transform.parent.GetComponent<CubeParent>().PropList.Contains(tempCube.gameObject))
                    {
                        transform.parent.GetComponent<CubeParent>().PropList.Add(tempCube.gameObject);
                    }
               
            }
        }
    }
    /// <summary>
    /// 得到底部边块集合
    /// </summary>
    public void GetButtomProp()
    {
        // Reads y-1 with the same rules as GetLeftProp.
        if ((cube.CubePosition.y > 0 && cube.CubePosition.y <= 20))
        {
            CubeObj tempCube = CubeSpawner.spawn.CubeGribScript[(int)cube.CubePosition.x, (int)cube.CubePosition.y - 1, (int)cube.CubePosition.z];
            if (tempCube != null && tempCube.cube.PoolIndex != cube.PoolIndex)
            {
                
                    if (!transform.parent.GetComponent<CubeParent>().PropList.Contains(tempCube.gameObject))
                    {
                        transform.parent.GetComponent<CubeParent>().PropList.Add(tempCube.gameObject);
                    }
               
            }
        }
    }

    /// <summary>
    /// After one call, PropList holds each different-kind neighbour of this cube at most once,
    /// because each direction check skips objects already listed.
    /// </summary>
    public void GetProp()
    {
        GetLeftProp();
        GetRightProp();
        GetTopProp();
        GetButtomProp();
        GetForwardProp();
        GetBackProp();
    }

    public void HideBox()
    {
        // Hides only the renderer of the first child, so the object needs at least one child; this
        // cube's collider and active state are left unchanged.
        transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
    }

    public void ShowTrig(bool show)
    {
        // Toggles this cube's own BoxCollider; while it is off, OnMouseDown and OnMouseUp stop
        // firing for this cube.
        GetComponent<BoxCollider>().enabled = show;
    }

    public void CubePlace()
    {
        // CubePlace, CubeVanish and LastCubeVanish each hand one assigned effect object to
        // EffectSpawner.effect.ShowEffect.
        EffectSpawner.effect.ShowEffect(PlaceEffect);
    }

    public void CubeVanish()
    {
        EffectSpawner.effect.ShowEffect(CommonVanishEffect);
    }

    public void LastCubeVanish()
    {
        EffectSpawner.effect.ShowEffect(LastEffect);
    }

    public IEnumerator ContinuityVanish(float time)
    {
        // This only runs once it is started with StartCoroutine; after the delay it hides the mesh
        // and then shows the continuity effect.
        yield return new WaitForSeconds(time);
        boxCollider.enabled = false;
        EffectSpawner.effect.ShowEffect(ContinuityEffect);
    }

    public IEnumerator SetFlase(GameObject gm,GameObject gm1)
    {
      
        // When started as a coroutine, it deactivates gm1 and then gm after a fixed 0.3 seconds.
        yield return new WaitForSeconds(0.3f);
        gm1.SetActive(false);
        gm.SetActive(false);
    }

    void OnMouseDown()
    {
       
        // A click on a cube whose parent cannot be destroyed sets the editor's static ClickMoFang.
        // OnMouseUp clears it every time, so the flag stays set only while the button is held.
        if (!transform.parent.GetComponent<CubeParent>().isCanDestroy)
        {
            RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang = true;
        }
        
    }

    void OnMouseUp()
    {
      
        RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang = false;
    }

    public void ShowSanEffect()
    {
        // The effect object is only switched on; nothing here switches it off again.
        ShanEffect.SetActive(true);
    }

}
