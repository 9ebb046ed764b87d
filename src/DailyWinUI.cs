/*
 * Win screen for the daily challenge. It works out stars and score from the game timer and reports
 * the win to the server. On reply it applies the dropped rewards to player data and shows the
 * score, stars and reward slots. If the request fails, only the loading panel is closed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;


public class DailyWinUI : MonoBehaviour {

    //关卡星数，star成就
    public GameObject[] Stargold;
    
    public Text Score;

    int playerScore;
    int stageStar;

    public GameObject[] awards;
    /// <summary>
    /// Parallel arrays with three reward slots; an ID of 0 marks an unused slot.
    /// </summary>
    public int[] awardID = new int[3];
    public int[] awardNum = new int[3];
    

    void Start()
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.DailyEnd_DataStatisical(true);
        DailyTemplateData DTMD = LocalStaticData.DailyTemplateDataArray[PLayerInfo.GetInstance().currentLevelID];
        stageStar=getCurrnetLevelStar(Timer.timer.GameTime);
        // Score and stars are worked out before the request is sent, because both go into the
        // packet and are shown later.
        playerScore = getGameScore(PLayerInfo.GetInstance().Score, Timer.timer.GameTime);

        WinDailyRequestPacket packet = new WinDailyRequestPacket();
        // Convert.ToInt32 rounds rather than truncates: with AllTime 60 and GameTime 12.7, 60 - 13
        // = 47 is sent.
        packet.data = new WinDailyRequestPacket.Data(PLayerInfo.GetInstance().currentLevelID.ToString(), 1, stageStar, DTMD.AllTime - Convert.ToInt32(Timer.timer.GameTime), playerScore);
        PLayerInfo.GetInstance().ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(WinDailyRequestPacket.id, packet, true,
            delegate(BaseServerPacket response)
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
                WinDailyResponsePacket wd = response as WinDailyResponsePacket;
                PLayerInfo.GetInstance().dailyTime = wd.time;
                Score.text = playerScore.ToString();
                StartCoroutine(StarAnimation(stageStar));
                // Rewards are applied before setAwards reads the arrays. SavePlayerData then
                // persists the gold and energy changes; prompt items are saved individually inside
                // getAwards_n.
                getAwards_n(wd);
                setAwards(awardID, awardNum);
                DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
            }
            , delegate(int errorID)
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            });
    }



    //获取当前获得多少颗星
    private int getCurrnetLevelStar(float time)
    {
        // Larger GameTime values earn more stars. With ThreeStarTime 30 and TwoStarTime 15, a time
        // of 20 gives 2, and anything below 15 still gives 1.
        if (time >= MFGameController.controller.currentDailyTemp.ThreeStarTime)
        {
            return 3;
        }
        else if (time >= MFGameController.controller.currentDailyTemp.TwoStarTime)
        {
            return 2;
        }
        return 1;
    }

    //星星飞行动画
    IEnumerator StarAnimation(int star)
    {
        // Stars appear one at a time, 0.7 s apart. Stargold needs at least as many entries as the
        // highest star count, which is 3.
        for (int i = 0; i < star; i++)
        {
            Stargold[i].SetActive(true);
            yield return new WaitForSeconds(0.7f);
        }
    }



    //获取关卡积分
    private int getGameScore(int playerscore, float gametime)
    {
        // The cast applies before the multiplication: with score 500 and time 12.7, (int)12.7 =
        // 12, 12 * 10 = 120, and the total is 620.
        return playerscore + (int)Mathf.Abs(gametime)*10;
    }

    //获得奖励
    void getAwards_n(WinDailyResponsePacket packet)
    {
        // j is the next free reward slot. Only drops that are applied take a slot, so slots fill
        // in order with no gaps.
        int j=0;
        for (int i = 0; i < packet.drops.Length; i++)
        {
            switch (Convert.ToInt32(packet.drops[i].iid)/1000000)
            {
                case ItemConstant.ItemMoneny:
                    {
                        // Inside the currency category, the last four digits pick the currency: 1
                        // adds to Gold and 3 adds to Energy. Other currencies are neither applied
                        // nor shown.
                        if (Convert.ToInt32(packet.drops[i].iid) % 10000 == 1)
                        {
                            PlayerData.GetInstance().player.Gold += packet.drops[i].num;
                            awardID[j] = Convert.ToInt32(packet.drops[i].iid);
                            awardNum[j] = packet.drops[i].num;
                            j++;
                        }
                        else if (Convert.ToInt32(packet.drops[i].iid) % 10000 == 3)
                        {
                            PlayerData.GetInstance().player.Energy += packet.drops[i].num;
                            awardID[j] = Convert.ToInt32(packet.drops[i].iid);
                            awardNum[j] = packet.drops[i].num;
                            j++;
                        }
                    }
                    break;
                case ItemConstant.HighPromptKeyword:
                    {
                        // The prompt is looked up by the raw iid string, its count is raised, and
                        // it is saved at once.
                        Prompt pro = PlayerData.GetInstance().promptList[packet.drops[i].iid];
                        awardID[j] = Convert.ToInt32(packet.drops[i].iid);
                        awardNum[j] = packet.drops[i].num;
                        pro.Num += packet.drops[i].num;
                        DBController.GetInstance().SavePromptData(pro);
                        j++;
                    }
                    break;
            }
        }
    }

    void setAwards(int[] awid, int[] awnum)
    {
        for (int i = 0; i < awid.Length; i++)
        {
            // Slot i in awards matches index i in the ID arrays, so awards needs as many entries
            // as awid. Each shown reward is also reported to statistics with the daily challenge
            // as its source.
            if (awid[i] != 0)
            {
                awards[i].SetActive(true);
                awards[i].GetComponent<AwardUI>().AwardInit(awid[i], awnum[i]);
                Lorroren_GameDataStatisticalAnalysis._Instince.GetRewards(awid[i].ToString(), awnum[i], Umeng.GA.BonusSource.每日挑战);
            }
        }
    }


}
