/*
 * Lists up to three unlocked levels that produce a given prompt item, each on its own button set
 * up through ProductionUI.
 */
using System;
using UnityEngine;
public class PromptTipsUI : MonoBehaviour {

    public int PromptID;
    public GameObject[] buttons;

    /// <summary>
    /// Each activation starts with all three buttons hidden, and InitGotoLevel then shows only the
    /// ones it fills.
    /// </summary>
    private void OnEnable()
    {
        buttons[0].SetActive(false);
        buttons[1].SetActive(false);
        buttons[2].SetActive(false);
    }

    public void InitGotoLevel(int pID)
    {
        int i = 0;
        PromptID = pID;
        PromptTemplateData ptd = LocalStaticData.PromptTemplateDataArray[pID];
        // A Production of "0" means no levels; otherwise it is a comma list of level IDs. Example:
        // "101,102,103,104" with all four open fills buttons 0 to 2 with 101 to 103 and then
        // breaks. Locked levels are skipped without using a button.
        if (ptd.Production != "0")
        {
            string[] s = ptd.Production.Split(',');
            for (int j= 0; j < s.Length; j++)
            {
                Level le = PlayerData.GetInstance().levelList[s[j]];
                Debug.Log(le.Open+"  "+le.ID);
                if (le.Open == 1)//关卡是否已解锁
                {

                    buttons[i].SetActive(true);
                    buttons[i].GetComponent<ProductionUI>().Init(Convert.ToInt32(s[j]));
                    if (i == 2) break;
                    i++;
                }
            }
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        buttons[0].SetActive(false);
        buttons[1].SetActive(false);
        buttons[2].SetActive(false);
    }
}
