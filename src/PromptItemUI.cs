/*
 * Shows one locked stage as a row with its unlock progress. Init reads the stage template's IsOpen
 * pair (prompt ID, required count), fills the icon, name, bar and count label from the player's
 * prompt item, and shows either the Open or the Goto button. Open asks the server to unlock the
 * stage. On success it marks stages and levels open, spends the prompt items, updates the highest
 * stage per group and saves. StageID and promptID must be set before Init, and Open relies on the
 * fields Init fills.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromptItemUI : MonoBehaviour
{
    public int promptID;//提示ID
    public int StageID;//空间ID
    public Image StageIcon;//空间Icon
    public Text StageName;//空间名称
    public Image jdBar;//进度条
    public Text LoadingText;//进度文字
    public GameObject OpenButton;
    public GameObject GotoButton;
    private PlayerData pd;
    private PromptUI pui;
    private Prompt pro;//提示
    private PromptTemplateData proTemp;
    private Stage sta;
    private StageTemplateData stageTemp;
    private Level lev;
    /// <summary>
    /// Comma-split IsOpen from the stage template: index 0 is the prompt ID and index 1 is the
    /// count needed to unlock. Init fills it and Open reuses it.
    /// </summary>
    private string[] stagepro ;


    public void Init()
    {
        pui = PLayerInfo.GetInstance().Bag.GetComponent<BagUI>().promptUI.GetComponent<PromptUI>();
        stageTemp = LocalStaticData.StageTemplateDataArray[StageID];
        pro = PlayerData.GetInstance().promptList[promptID.ToString()];
        stagepro = stageTemp.IsOpen.Split(',');
        StageIcon.sprite = Resources.Load("Textrues/UI/自然/xingqiu"+StageID%10, typeof(Sprite)) as Sprite;
        StageName.text = stageTemp.StageName;
        sta = PlayerData.GetInstance().stageList[StageID.ToString()];
        // Example: Num 3 with a requirement of "5" gives a bar of 0.6 and a label of 3/5.
        jdBar.fillAmount = Convert.ToSingle(pro.Num) / (Convert.ToSingle(stagepro[1]));
        LoadingText.text=pro.Num+"/"+ stagepro[1] ;
        // A full bar, e.g. 5/5, increments PromptUI.proIndex and moves this row to that sibling
        // index, so ready rows gather near the top in the order they are initialized.
        if (jdBar.fillAmount == 1)
        {
            pui.proIndex++;
            this.transform.SetSiblingIndex(pui.proIndex);
            OpenButton.SetActive(true);
            GotoButton.SetActive(false);
        }
        else
        {
            
            GotoButton.SetActive(true);
            OpenButton.SetActive(false);
            
        }
    }

    /// <summary>
    /// 若条件满足就解锁关卡，条件不满足给出提示
    /// </summary>
    public void Open()
    {
        //解锁
        OpenStageRequestPacket orp = new OpenStageRequestPacket();
        orp.data = new OpenStageRequestPacket.Data(StageID.ToString());
        //发送请求
        PLayerInfo.GetInstance().ShowLoadingPanel();
        // The loading panel opened here is closed first thing in both the success and the error
        // callback.
        BaseController.GetInstance().GetSocketConnection(OpenStageRequestPacket.id, orp, true,
            (BaseServerPacket packet) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            OpenStageResponsePacket os = packet as OpenStageResponsePacket;
            //对拥有的空间的处理
            foreach (var stageAndLevel in os.level)
            {
                sta =PlayerData.GetInstance().stageList[stageAndLevel.Key];
                sta.Open = 1;
                lev = PlayerData.GetInstance().levelList[stageAndLevel.Value];
                lev.Open = 1;
                // The required count is taken from pro.Num once for every stage and level pair in
                // the reply.
                pro.Num -= Convert.ToInt32(stagepro[1]);
            }
            DBController.GetInstance().SaveStageData(sta);
            DBController.GetInstance().SaveLevelData(lev);
            DBController.GetInstance().SavePromptData(pro);

            //更新玩家拥有的最大空间ID;
            switch (StageID/100000)
            {
                // StageID / 100000 picks the MaxStageID slot, e.g. 11200007 gives 112 and slot 1.
                // Any other prefix leaves MaxStageID unchanged.
                case 111:
                    PLayerInfo.GetInstance().MaxStageID[0] = StageID;
                    break;
                case 112:
                    PLayerInfo.GetInstance().MaxStageID[1] = StageID;
                    break;
                case 113:
                    PLayerInfo.GetInstance().MaxStageID[2] = StageID;
                    break;
            }
            PlayerData.GetInstance().player.MaxStageID = PLayerInfo.GetInstance().saveMaxStageID();  
            //消耗提示物
            Lorroren_GameDataStatisticalAnalysis._Instince.Use(pro.ID.ToString(),Convert.ToInt32(stagepro[1]), 0);
            PLayerInfo.GetInstance().InitTips(stageTemp.StageName + "已解锁", PLayerInfo.GetInstance().Bag.transform, 2);
            DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
       
        }, (int errorID) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            //当解锁关卡失败时。
            if (errorID == 16)
            {
                // Only error 16 shows a message; any other error ID just closes the loading panel.
                PLayerInfo.GetInstance().InitDisappearTips("解锁条件不满足", PLayerInfo.GetInstance().Bag.transform, 2);
            }
        });
        
    }

    public void Goto()
    {
        // For IDs ending in 005 the goto panel is not opened. A tip is shown and the reward icon
        // is made visible instead.
        if (StageID % 1000 == 5)
        {
            PLayerInfo.GetInstance().InitDisappearTips("此类碎片通过右上角在线奖励获得", PLayerInfo.GetInstance().Bag.transform, 2);
            PLayerInfo.GetInstance().rewardIcon.gameObject.SetActive(true);
            return;
        }
        GameObject go = pui.gototips;
        // Activating before InitGotoLevel matters: PromptTipsUI.OnEnable hides every button, so
        // activating afterwards would hide the ones just set up.
        go.SetActive(true);
        go.GetComponent<PromptTipsUI>().InitGotoLevel(promptID);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
