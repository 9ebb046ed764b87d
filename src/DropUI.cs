/*
 * Fills the drop list from the player's drop items. The first twelve go into pre-placed slots, and
 * any beyond that get new prefab instances.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DropUI : MonoBehaviour {

    public GameObject Droppre;
    public Transform Dropparent;
    GameObject extraItem;
    public List<DItemUI> dropList;

    public void InitDropList()
    {
        int Lmark=-1;
        int pageNum=0;

        foreach(KeyValuePair<string,Prompt> pt in PlayerData.GetInstance().dropitemList)
        {
            Lmark++;
            // Four items per page, so pages 0 to 2 cover indices 0 to 11. Example: the 13th item
            // has Lmark 12, so pageNum is 3 and it is instantiated. dropList needs at least 12
            // entries.
            pageNum=Lmark/4;

            if(pageNum<=2)
            {
                dropList[Lmark].InitItem(pt.Value);
            }
            else
            {
                extraItem=Instantiate(Droppre);
                extraItem.transform.position=Vector3.zero;
                // With false, the instance keeps its local layout under Dropparent instead of
                // keeping its world position.
                extraItem.transform.SetParent(Dropparent,false);
            }

        }
    }


}
