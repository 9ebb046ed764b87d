/*
 * Runs when the bag opens. It sends three stage requests one after another and marks each returned
 * stage as open and saved. It then shows the prompt page. PromptTishi separately checks whether
 * any closed stage can now be unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagUI : MonoBehaviour {

    public Toggle promptToggle;
    public Toggle dropToggle;
    public GameObject promptUI;
    public GameObject dropUI;
    /// <summary>
    /// Request counter: it covers 1 to 3 while the chain runs and reaches 4 when the chain is done.
    /// </summary>
    private int count = 1;

    void OnEnable()
    {
        // Reset so that every reopening repeats all three requests.
        count = 1;
        GetStageData();
    }

    private void GetStageData()
    {
        // Each next request is sent only from the previous success callback, so the requests are
        // strictly ordered. No failure callback is passed, so ShowPrompt is reached only after
        // three successful responses.
        if (count < 4)
        {
            StageRequestPacket packet = new StageRequestPacket();
            packet.data = new StageRequestPacket.Data(count.ToString());
            BaseController.GetInstance().GetSocketConnection(
                StageRequestPacket.id,
                packet,
                true,
                delegate(BaseServerPacket serverPacket)
                {
                    PLayerInfo.GetInstance().CloseLoadingPanel();
                    StageResponsePacket response = serverPacket as StageResponsePacket;
                    for (int i = 0; i < response.sid.Length; i++)
                    {
                        // Each returned sid is looked up directly in stageList and saved with Open
                        // set to 1.
                        Stage st = PlayerData.GetInstance().stageList[response.sid[i]];
                        st.Open = 1;
                        DBController.GetInstance().SaveStageData(st);
                    }
                    count++;
                    GetStageData();
                }
                , null);
        }
        else
        {
            ShowPrompt();
        }
    }

    public void ShowPrompt()
    {
        // Shows the prompt page and hides the drop page. The toggle graphics are set by hand: the
        // prompt toggle shows its background without a checkmark, and the drop toggle shows its
        // checkmark with its background image off.
        promptUI.SetActive(true);
        dropUI.SetActive(false);
        promptToggle.transform.Find("Background").GetComponent<Image>().enabled=true;
        promptToggle.transform.Find("Background/Checkmark").gameObject.SetActive(false);
        dropToggle.transform.Find("Background").gameObject.SetActive(true);
        dropToggle.transform.Find("Background").GetComponent<Image>().enabled =false;
        dropToggle.transform.Find("Background/Checkmark").gameObject.SetActive(true);
        dropToggle.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;
        // The list is cleared before InitStageList so that entries are not added twice.
        promptUI.GetComponent<PromptUI>().ClearCurrentList();
        promptUI.GetComponent<PromptUI>().InitStageList();
    }

    public void ShowDrop()
    {
        // The drop page is never opened here; a disappearing tip is shown under the bag instead.
        PLayerInfo.GetInstance().InitDisappearTips("敬请期待",PLayerInfo.GetInstance().Bag.transform,0);
    }
    public void Close(){
        this.gameObject.SetActive(false);
        promptUI.GetComponent<PromptUI> ().gototips.SetActive(false);
        promptUI.GetComponent<PromptUI> ().ClearCurrentList();
    }


    //当背包打开时，是否显示红点提示
    public bool PromptTishi()
    {
        // A stage's template IsOpen holds "promptKey,requiredCount". Example: "3001,5" with prompt
        // "3001" at Num 6 returns true. Stages that are already open, or whose IsOpen lacks
        // exactly two parts, are skipped.
        foreach(var d in PlayerData.GetInstance().stageList){
            StageTemplateData sta = LocalStaticData.StageTemplateDataArray[int.Parse(d.Key)];
            string[] isO = sta.IsOpen.Split(new char[]{','});
            if (d.Value.Open == 0 && isO.Length == 2)
            {
                Prompt pt = PlayerData.GetInstance().promptList[isO[0]];
                if (pt.Num >= int.Parse(isO[1]))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
