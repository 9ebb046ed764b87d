/*
 * Drives the daily-challenge screen. Awake sets PLayerInfo.MODE to 2 and publishes the instance,
 * and Start loads the template lists for ranks 1 to 3 through DailyUtils. Each entry handler logs
 * an analytics event, draws a random number, picks a template by weight and sends its ID in a
 * DailyRequestPacket. The rank-1 handler enters the level only in the success callback. The rank-2
 * and rank-3 handlers show a loading panel, close it on reply or error, and enter the level at
 * once without waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Daily : MonoBehaviour {
    public static Daily daily;
    public LevelObj currentDailyLevel;
    /// <summary>
    /// The index is rank minus one; Start fills all three entries.
    /// </summary>
    public List<DailyTemplateData>[] myDailyLevel = new List<DailyTemplateData>[3];
    public GameObject helpTip;
    public bool ishelp = false;
    void Awake()
    {
        PLayerInfo.MODE = 2;
        daily = this;
    }
	void Start () {
        DailyUtils du = new DailyUtils();
        PLayerInfo.GetInstance().DailyButton.SetActive(false);
        myDailyLevel[0] = du.Load(1);
        myDailyLevel[1] = du.Load(2);
        myDailyLevel[2] = du.Load(3);
	}
	
    #region 第一档简单奖励档进入界面
    public void S_ArcadeScene()
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.DailyStart_DataStatisical(1);
        // Random.Range with ints excludes the upper bound, so t runs from 0 to 10000.
        int t = Random.Range(0, 10001);
        DailyTemplateData dTemp = getTemplateByWeight(1, t);
        DailyRequestPacket dailyUpdateRequestPacket = new DailyRequestPacket();
        dailyUpdateRequestPacket.data = new DailyRequestPacket.Data(dTemp.ID.ToString());
        BaseController.GetInstance().GetSocketConnection(DailyRequestPacket.id, dailyUpdateRequestPacket, true,
            (packet) =>
            {
                ButtonActionController.Click.DailyScence(dTemp);
            }, null);
    }
    #endregion
    #region 第二档简单奖励档进入界面
    public void C_ArcadeScene()
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.DailyStart_DataStatisical(2);
        int t = Random.Range(0, 10001);
        DailyTemplateData dTemp = getTemplateByWeight(2, t);
        DailyRequestPacket dailyUpdateRequestPacket = new DailyRequestPacket();
        dailyUpdateRequestPacket.data = new DailyRequestPacket.Data(dTemp.ID.ToString());
        PLayerInfo.GetInstance().ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(DailyRequestPacket.id, dailyUpdateRequestPacket, true,
            (packet) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            }, (errorId) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            });
        ButtonActionController.Click.DailyScence(dTemp);
    }
    #endregion
    #region 第三档简单奖励档进入界面
    public void H_ArcadeScene()
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.DailyStart_DataStatisical(3);
        int t = Random.Range(0, 10001);
        DailyTemplateData dTemp = getTemplateByWeight(3, t);
        DailyRequestPacket dailyUpdateRequestPacket = new DailyRequestPacket();
        dailyUpdateRequestPacket.data = new DailyRequestPacket.Data(dTemp.ID.ToString());
        PLayerInfo.GetInstance().ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(DailyRequestPacket.id, dailyUpdateRequestPacket, true,
            (packet) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            }, (errorId) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            });
        ButtonActionController.Click.DailyScence(dTemp);
    }
    #endregion

    public void ShowHelpTip()
    {
        ishelp = !ishelp;
        helpTip.SetActive(ishelp);
    }
    /// <summary>
    /// Returns the first entry whose Weight is at least weight, so Weight must rise through the
    /// list as a running total. For example, with weights 3000, 7000 and 10000, a weight of 5000
    /// picks the second entry. If none match, num stays 0 and the first entry is chosen; an empty
    /// list throws.
    /// </summary>
    public DailyTemplateData getTemplateByWeight(int rank, int weight)
    {

        int num = 0;
        for(int i=0;i<myDailyLevel[rank-1].Count;i++)
        {
            if (weight <= myDailyLevel[rank - 1][i].Weight)
            {
                num = i;
                break;
            }
        }
        // Looks the ID up again in LocalStaticData, which throws KeyNotFoundException if it is
        // missing.
        return LocalStaticData.DailyTemplateDataArray[myDailyLevel[rank - 1][num].ID];
    }
}
