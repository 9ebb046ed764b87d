/*
 * Keeps the scene's cube groups and prop groups, reports their contents as text and decides
 * whether the current level is won. Awake publishes the instance through the static spawn field,
 * and Start allocates two 21×21×21 grids for cube objects and their CubeObj scripts. iswin reads
 * the mode and the level or daily template from MFGameController and the win-condition UI from
 * TopUI. RandomIndex holds group indices; getRandomIndex prunes them once groups are empty, and
 * iswin refills them from RandomIndex1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeSpawner : MonoBehaviour
{
    public static CubeSpawner spawn;
    public GameObject cubeParent;
    public GameObject colorSpwan;
    public List<int> RandomIndex;
    public List<int> PropIndex;
    public List<GameObject> CubeList;    //记录立方体的父物体
    public List<GameObject> PropList;
    /// <summary>
    /// Six slots where -1 marks an unused entry; iswin copies the other values into RandomIndex.
    /// </summary>
    public int[] RandomIndex1 = new int[6] { -1, -1, -1, -1, -1, -1 };
    public GameObject[,,] CubeGrib;
    public CubeObj[,,] CubeGribScript;
    public List<GameObject> DesGameObject;
    void Awake()
    {
        spawn = this;
    }
    void Start()
    {
        CubeGrib = new GameObject[21, 21, 21];
        CubeGribScript = new CubeObj[21, 21, 21];
    }
    public string GetInfo()
    {
        string info = string.Empty;
        for (int i = 0; i < CubeList.Count; i++)
        {
            int count = CubeList[i].transform.childCount;
            for (int j = 0; j < count; j++)
            {
                // Each child name needs an underscore, or str[1] is out of range; the part before
                // it labels the group's line.
                string[] str = CubeList[i].transform.GetChild(j).name.Split('_');
                if (j == 0)
                {
                    // Example: children named A_1 and A_2 give the line A：1，2 followed by a
                    // newline, while a group with no children adds nothing.
                    info += str[0] + "：" + str[1];
                }
                else
                {
                    info += "，" + str[1];
                }
                if (j == count - 1)
                {
                    info += "\n";
                }
            }
        }
        return info;
    }



    public bool iswin()
    {
        if (PLayerInfo.MODE == 1) //普通模式
        {
            // In normal mode WinType 0 means every cube group and prop group must be empty; the
            // daily branch uses WinType 1 for the same check.
            if (MFGameController.controller.currentLevelTemp.WinType == 0)
            {
                //所有方体要被消除
                for (int i = 0; i < CubeList.Count; i++)
                {
                    if (CubeList[i].transform.childCount > 0)
                    {
                        return false;
                    }
                }
                for (int i = 0; i < PropList.Count; i++)
                {
                    if (PropList[i].transform.childCount > 0)
                    {
                        // Every call that finds props left appends the non -1 slots again, so
                        // RandomIndex can gain repeated values.
                        for (int k = 0; k < RandomIndex1.Length; k++)
                        {
                            if (RandomIndex1[k] != -1)
                            {
                                RandomIndex.Add(RandomIndex1[k]);
                            }
                        }

                        return false;
                    }
                }
            }
            else
            {
                TopUI topui = Timer.timer.TopUI.GetComponent<TopUI>();
                for (int i = 0; i < topui.winConditions.Length; i++)
                {
                    if (topui.winConditions[i].GetComponent<WinConditonUI>().isOK == false)
                    {
                        // With no group indices left and the game not already won, an unmet
                        // condition sets GameTime to zero; the daily branch has no such step.
                        if (RandomIndex.Count == 0 && MFGameController.controller.GameState != (int)PublicDefineType.GameState.WIN)
                        {
                            Timer.timer.GameTime = 0;
                        }
                        return false;
                    }
                }
                return true;
            }
            // Reached only when every cube group and prop group is empty.
            return true;
        }
        else if (PLayerInfo.MODE == 2) //每日模式
        {
            if (MFGameController.controller.currentDailyTemp.WinType == 1)
            {
                //所有方体要被消除
                for (int i = 0; i < CubeList.Count; i++)
                {
                    if (CubeList[i].transform.childCount > 0)
                    {
                        return false;
                    }
                }
                for (int i = 0; i < PropList.Count; i++)
                {
                    if (PropList[i].transform.childCount > 0)
                    {
                        for (int k = 0; k < RandomIndex1.Length; k++)
                        {
                            if (RandomIndex1[k] != -1)
                            {
                                RandomIndex.Add(RandomIndex1[k]);
                            }
                        }

                        return false;
                    }
                }
            }
            else
            {
                TopUI topui = Timer.timer.TopUI.GetComponent<TopUI>();
                for (int i = 0; i < topui.winConditions.Length; i++)
                {
                    if (topui.winConditions[i].GetComponent<WinConditonUI>().isOK == false)
                    {
                        return false;
                    }
                }
                return true;
            }
            return true;
        }
        // Any mode other than 1 or 2 never counts as a win.
        return false;
    }

    public void getRandomIndex()
    {
        for (int i = 0; i < CubeList.Count; i++)
        {
            if (CubeList[i].transform.childCount == 0)
            {
                // Removes the value i, which is the group's index, not the entry at position i.
                // Only its first occurrence is removed, and absent values are ignored.
                RandomIndex.Remove(i);
            }
        }
    }
}
