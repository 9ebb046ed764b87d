/*
 * Lets a cube register itself with the game controller and with the groups of the cubes next to
 * it. Start adds its GameObject to the controller's PropList, then GetProps looks at the six
 * neighbouring cells of CubeSpawner's grid and adds the object to each neighbour's CubeParent
 * PropList when that neighbour has another PoolIndex. Once times is zero, Update flags the parent
 * CubeParent as destroyable, and OnDestroy takes the object out of the controller's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Frozen : MonoBehaviour {
    public CubeObj cobj;
    /// <summary>
    /// This script never changes it; Update only compares it with zero.
    /// </summary>
    public int times = 2;
	// Use this for initialization
	void Start ()
    {        
        // Paired with the Remove in OnDestroy, so the controller's list holds this object while it
        // exists.
        MFGameController.controller.PropList.Add(this.gameObject);
        cobj = GetComponent<CubeObj>();
        GetProps();
	}
	
	// Update is called once per frame
	void Update () {
        // Needs a parent carrying CubeParent; the flag is set again on every frame while times
        // stays zero, and nothing here clears it.
        if (times  == 0)
        {
            transform.parent.GetComponent<CubeParent>().isCanDestroy = true; 
        }
	}
    /// <summary>
    /// The six checks are independent, so an empty or out-of-range cell in one direction does not
    /// stop the others.
    /// </summary>
    public void GetProps()
    {
        // Lets GetProps run even before Start has cached the CubeObj.
        if (cobj == null)
        {
            cobj = GetComponent<CubeObj>();
        }
        GetLeftProp();
        GetRightProp();
        GetForwardProp();
        GetBackProp();
        GetTopProp();
        GetButtomProp();
    }

    public void GetLeftProp()
    {
        // Despite the name, the cell read is at x+1; limiting x to 0..19 keeps that index at most
        // 20, so a cube at x=20 skips this check.
        if (cobj.cube.CubePosition.x >= 0&& cobj.cube.CubePosition.x <20)
        {
            CubeObj neighbour = CubeSpawner.spawn.CubeGribScript[(int)cobj.cube.CubePosition.x + 1, (int)cobj.cube.CubePosition.y, (int)cobj.cube.CubePosition.z];
            if (neighbour != null)
            {
                // Cubes sharing this cube's PoolIndex are skipped, and the Contains test stops
                // this object being listed twice when several neighbours share one parent group.
                if (neighbour.cube.PoolIndex != cobj.cube.PoolIndex && !neighbour.transform.parent.GetComponent<CubeParent>().PropList.Contains(gameObject))
                {

                    neighbour.transform.parent.GetComponent<CubeParent>().PropList.Add(this.gameObject);
                }
            }
        }
    }
    public void GetRightProp()
    {
        // Reads x-1, so x must be 1..20; a cube at x=0 skips this rather than read index -1.
        if (cobj.cube.CubePosition.x > 0 && cobj.cube.CubePosition.x <=20)
        {
            CubeObj neighbour = CubeSpawner.spawn.CubeGribScript[(int)cobj.cube.CubePosition.x - 1, (int)cobj.cube.CubePosition.y, (int)cobj.cube.CubePosition.z];
            if (neighbour != null)
            {
                if (neighbour.cube.PoolIndex != cobj.cube.PoolIndex && !neighbour.transform.parent.GetComponent<CubeParent>().PropList.Contains(gameObject))
                {

                    neighbour.transform.parent.GetComponent<CubeParent>().PropList.Add(this.gameObject);
                }
            }
        }
    }
    public void GetForwardProp()
    {
        // Same pattern on z+1, with z limited to 0..19.
        if (cobj.cube.CubePosition.z >= 0 && cobj.cube.CubePosition.z < 20)
        {
            CubeObj neighbour = CubeSpawner.spawn.CubeGribScript[(int)cobj.cube.CubePosition.x, (int)cobj.cube.CubePosition.y, (int)cobj.cube.CubePosition.z +1];
            if (neighbour != null)
            {
                if (neighbour.cube.PoolIndex != cobj.cube.PoolIndex && !neighbour.transform.parent.GetComponent<CubeParent>().PropList.Contains(gameObject))
                {

                    neighbour.transform.parent.GetComponent<CubeParent>().PropList.Add(this.gameObject);
                }
            }
        }
    }
    public void GetBackProp()
    {
        // Same pattern on z-1, with z limited to 1..20.
        if (cobj.cube.CubePosition.z > 0 && cobj.cube.CubePosition.z <=20)
        {
            CubeObj neighbour = CubeSpawner.spawn.CubeGribScript[(int)cobj.cube.CubePosition.x, (int)cobj.cube.CubePosition.y, (int)cobj.cube.CubePosition.z - 1];
            if (neighbour != null)
            {
                if (neighbour.cube.PoolIndex != cobj.cube.PoolIndex && !neighbour.transform.parent.GetComponent<CubeParent>().PropList.Contains(gameObject))
                {

                    neighbour.transform.parent.GetComponent<CubeParent>().PropList.Add(this.gameObject);
                }
            }
        }
    }
    public void GetTopProp()
    {
        // Same pattern on y+1, with y limited to 0..19.
        if (cobj.cube.CubePosition.y >= 0 && cobj.cube.CubePosition.y < 20)
        {
            CubeObj neighbour = CubeSpawner.spawn.CubeGribScript[(int)cobj.cube.CubePosition.x, (int)cobj.cube.CubePosition.y +1, (int)cobj.cube.CubePosition.z];
            if (neighbour != null)
            {
                if (neighbour.cube.PoolIndex != cobj.cube.PoolIndex && !neighbour.transform.parent.GetComponent<CubeParent>().PropList.Contains(gameObject))
                {

                    neighbour.transform.parent.GetComponent<CubeParent>().PropList.Add(this.gameObject);
                }
            }
        }
    }
    public void GetButtomProp()
    {
        // Same pattern on y-1, with y limited to 1..20.
        if (cobj.cube.CubePosition.y > 0 && cobj.cube.CubePosition.y <=20)
        {
            CubeObj neighbour = CubeSpawner.spawn.CubeGribScript[(int)cobj.cube.CubePosition.x, (int)cobj.cube.CubePosition.y-1, (int)cobj.cube.CubePosition.z];
            if (neighbour != null)
            {
                if (neighbour.cube.PoolIndex != cobj.cube.PoolIndex && !neighbour.transform.parent.GetComponent<CubeParent>().PropList.Contains(gameObject))
                {

                    neighbour.transform.parent.GetComponent<CubeParent>().PropList.Add(this.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Undoes only the controller registration from Start; entries added to neighbours' CubeParent
    /// lists stay where they are.
    /// </summary>
    void OnDestroy()
    {
        MFGameController.controller.PropList.Remove(this.gameObject);
    }
}
