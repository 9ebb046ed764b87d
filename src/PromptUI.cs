/*
 * Builds the list of PromptItemUI rows under proParnt, one for each locked stage that has an
 * unlock requirement, and can clear that list again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PromptUI : MonoBehaviour
{

    public GameObject promptPrefab;
    public Transform proParnt;//proPrefab的父物体

    public GameObject gototips;
    private GameObject promptItem;
    /// <summary>
    /// Incremented by each PromptItemUI whose progress bar is full, and used as that row's sibling
    /// index.
    /// </summary>
    public int proIndex = 0;//已解锁空间数

    /// <summary>
    /// 清空当前页面的GameObject列表
    /// </summary>
    public void ClearCurrentList()
    {
        if(proParnt!=null)
        {
            for (int i = proParnt.childCount - 1; i >= 0; i--)
            {
                Destroy(proParnt.GetChild(i).gameObject);
            }
        }

    }

    public void InitStageList()
    {
        foreach (KeyValuePair<string, Stage> kvp in PlayerData.GetInstance().stageList)
        {

            StageTemplateData std = LocalStaticData.StageTemplateDataArray[Convert.ToInt32(kvp.Key)];
            string[] s=std.IsOpen.Split(',');
            // Only locked stages (Open == 0) whose IsOpen splits into exactly two parts, prompt ID
            // and required count, get a row.
            if (kvp.Value.Open == 0 && s.Length==2)
            {
                    promptItem = Instantiate(promptPrefab);
                    promptItem.transform.position = Vector3.zero;
                    // With worldPositionStays false, the zero position set above becomes the row's
                    // local position under proParnt.
                    promptItem.transform.SetParent(proParnt, false);
                    PromptItemUI pt = promptItem.GetComponent<PromptItemUI>();
                    pt.StageID = kvp.Value.ID;
                    pt.promptID = (Convert.ToInt32(s[0]));
                    // StageID and promptID are assigned first because Init reads both.
                    pt.Init();


            }
         
        }
    }


}
