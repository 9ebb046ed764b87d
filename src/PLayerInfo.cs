/*
 * Persistent Unity component for the main menu: it copies PlayerData into the gold, diamond and
 * energy labels, opens tip and loading panels, and runs two once-a-second timers from Start.
 * formatLongToDTimeStr counts the daily-challenge and reward times down in milliseconds, while
 * energyCountdown adds one energy point per 600000 ms up to 6. getReward sends a reward request
 * through BaseController and, in its callback, adds each drop to PlayerData, saves through
 * DBController and calls freshen, which redraws the labels. Other classes reach it through
 * GetInstance, which returns the object Awake stored.
 */
using UnityEngine;
using System.Collections;
using System;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PLayerInfo : MonoBehaviour
{
    public const string KEY_CLASSIC_STAGE_STARS = "classicstagestars";
    public const string KEY_CLASSIC_HISCORE = "classichightscore";
    #region Variable
    public enum ColorAmblyopiaMode
    {
        RED=1,
        GREEN=2,
        BLUE=3,
    }

    public static byte MODE;
    public static bool isColorAmblyopiaMode = false;
    public static ColorAmblyopiaMode currentColorAmblyopiaMode = ColorAmblyopiaMode.RED;
    public static Level easylevel;
    public static dailylevel dlevelPlayer;
    /// <summary>
    /// The shared instance; Awake stores this component here and GetInstance returns it.
    /// </summary>
    private static PLayerInfo Info;
    public int currentStageID;
    public int currentLevelID;
    public int currentDailyID;
    public bool isFighting;
    public bool isLastColorCube;
    public bool isShowBagTipsIcon = false;
    public Image BagTipsIcon;
    public GameObject LoadingPanel_GameObject;
    /// <summary>
    /// Handle of the coroutine started by ShowLoadingPanel, kept so CloseLoadingPanel can stop that
    /// same coroutine.
    /// </summary>
    IEnumerator netloading;
    /// <summary>
    /// MaxStageID and StageStarNum are rebuilt by GetPlayerData from PlayerData's comma-separated
    /// strings, and saveMaxStageID and toStringTotalStar join them back into that form.
    /// </summary>
    [SerializeField]
    public int[] MaxStageID;
    public int[] StageStarNum;
    public Player player;
    public int Score;
    public int CurrentGameRank = 1;
    public float guanxingSpeed = 20f;
    public GameObject Panel;
    public Text StageStars; //显示所有关卡星星
    public Text Goldstext;     //显示所有的金币
    public Text Diamondstext;  //显示所有钻石
    public Text EnergyText;   //显示能量
    public Text EnergyCountdown;  //显示能量计时器
    /// <summary>
    /// Milliseconds until the next energy point; energyCountdown takes 1000 off per call and
    /// restarts it at 600000 when it reaches 0 below full energy.
    /// </summary>
    public long energyTime;
    public GameObject DailyButton;
    public GameObject Setting;
    public GameObject Bag;
    public GameObject Award;
    public Text DailyCountDown;
    public GameObject TopCollider;
    public GameObject DailyCollider;
    public GameObject Tips;
    public GameObject DisppearTips;
    public GameObject WupinTips;

    /// <summary>
    /// While offline, ToDaily and getReward do nothing and CloseLoadingPanel leaves the panel as it
    /// is.
    /// </summary>
    public NETSTATE netstage = NETSTATE.offline;
    /// <summary>
    /// Milliseconds until the daily challenge opens, counted down by formatLongToDTimeStr; ToDaily
    /// loads the scene only when it is exactly 0.
    /// </summary>
    public int dailyTime;
    /// <summary>
    /// Countdown message built each second by formatLongToDTimeStr and shown by ToDaily while the
    /// challenge is closed.
    /// </summary>
    private string TipsText;

    /// <summary>
    /// Milliseconds until the reward can be claimed; set from the reward response's resetTime and
    /// counted down by formatLongToDTimeStr.
    /// </summary>
    public int rewardTime;
    public Image rewardIcon;
    public List<int> Fightitems;

    public GameObject CheckUpdate;

    #endregion
    /// <summary>
    /// 显示精灵
    /// </summary>
    public void ShowBagTipsIcon()
    {
        BagTipsIcon.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭精灵
    /// </summary>
    public void CloseBagTipsIcon()
    {
        BagTipsIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// The half-second delay means a reply that arrives sooner lets CloseLoadingPanel stop this
    /// coroutine before the panel ever appears.
    /// </summary>
    IEnumerator getLoadingPanel() {
        yield return new WaitForSeconds(0.5f);
        LoadingPanel_GameObject.SetActive(true);
    }
    /// <summary>
    /// 显示链接面板
    /// </summary>
    public void ShowLoadingPanel() {
        netloading = getLoadingPanel();
        StartCoroutine(netloading);

    }

    /// <summary>
    /// 关闭链接面板
    /// </summary>
    public void CloseLoadingPanel() {
        if (GetInstance().netstage != NETSTATE.offline) {
            StopCoroutine(netloading);
            LoadingPanel_GameObject.SetActive(false);
        }

    }


    /// <summary>
    /// Returns the object Awake stored; if called before any Awake, it falls back to new, which
    /// gives a component not attached to a GameObject, so its scene references are unset.
    /// </summary>
    public static PLayerInfo GetInstance()
    {
        if (null == Info)
        {
            Info = new PLayerInfo();
        }
        return Info;
    }
    void Awake()
    {
        // Kept across scene loads, so this instance and its InvokeRepeating timers live on after
        // ToDaily loads the Daily scene.
        DontDestroyOnLoad(gameObject);
        Info = this;
    }

    void Start()
    {
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen from dimming.
        Screen.sleepTimeout = -1;

        MusicController.Music.BG_menu();
        // Starting at 0 makes the first energyCountdown call, at time 0, start a ten-minute
        // countdown when energy is below 6 or hide the timer label at full energy.
        GetInstance().energyTime = 0;
        //每秒调用formatLongToDTimeSt
        InvokeRepeating("formatLongToDTimeStr", 0, 1);
        // Both timers are found by method name as strings, so renaming formatLongToDTimeStr or
        // energyCountdown stops them without a compile error.
        InvokeRepeating("energyCountdown", 0, 1);

    }
    /// <summary>
    /// Reads PlayerData's comma-separated stage ids and stars into int arrays; any empty or
    /// non-numeric entry makes int.Parse throw, so "3,5," fails on its last, empty piece. Labels
    /// left unassigned are skipped.
    /// </summary>
    private void GetPlayerData()
    {
        PlayerData pd = PlayerData.GetInstance();
        //拆分字符串
        string[] sArray = pd.player.MaxStageID.Split(',');
        MaxStageID = Array.ConvertAll<string, int>(sArray, int.Parse);
        string[] starArray = pd.player.Stars.Split(',');
        StageStarNum = Array.ConvertAll<string, int>(starArray, int.Parse);
        
        if (Goldstext != null)
        {
            Goldstext.text = pd.player.Gold.ToString();
        }
        if (Diamondstext != null)
        {
            Diamondstext.text = pd.player.Diamond.ToString();
        }
        if (StageStars != null)
        {
            StageStars.text = "签到";
        }
        if (EnergyText != null) {
            EnergyText.text = pd.player.Energy.ToString() + "/6";
        }
      
    }
    /// <summary>
    /// 进入每日挑战
    /// </summary>
    public void ToDaily()
    {
        // Offline this does nothing; while the countdown runs it shows TipsText instead of
        // loading.
        if (netstage != NETSTATE.offline)
        {
            // Only exactly 0 opens the scene; the countdown lands on 0 when it starts at a
            // multiple of 1000, e.g. 3000, 2000, 1000, 0.
            if (dailyTime == 0)
            {
				Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("进入每日挑战");
                SoundController.Sound.Click();
                SceneManager.LoadScene("Daily");
            }
            else
            {
                GetInstance().InitTips(TipsText, Panel.transform);
            }
        }
    }
    public void ShowCollider(bool show)
    {
        TopCollider.SetActive(show);
        DailyCollider.SetActive(show);
    }
    /// <summary>
    /// 显示设置面板
    /// </summary>
    public void ShowSetting()
    {
		Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("打开设置");
        Setting.SetActive(true);
    }
    /// <summary>
    /// 显示背包
    /// </summary>
    public void ShowBag()
    {
		Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("打开背包");
        // Opening the bag clears the notice flag and hides the tip icon.
        if (isShowBagTipsIcon)
        {
            isShowBagTipsIcon = false;
            CloseBagTipsIcon();
        }
        Bag.SetActive(true);
    }
    /// <summary>
    /// 显示商店
    /// </summary>
    public void ShowShop()
    {
        GetInstance().InitDisappearTips("尽情期待",GetInstance().Panel.transform);
    }
    /// <summary>
    /// 实例化面板
    /// </summary>
    /// <param name="text">显示提示信息</param>
    /// <returns></returns>
    public GameObject InitTips(string text,Transform parent, int mindex = 0) {
        // Clones the Tips prefab under parent with worldPositionStays false, so it takes the
        // parent's layout, then centres it; TickController passes a null parent and index 1, which
        // puts the clone at the scene root.
        GameObject tipsobj = Instantiate(Tips);
        tipsobj.GetComponent<TipsUI>().tips.text = text;
        tipsobj.GetComponent<TipsUI>().index = mindex;
        tipsobj.transform.SetParent(parent,false);
        tipsobj.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        tipsobj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        tipsobj.SetActive(true);
        return tipsobj;
    }
    public GameObject InitDisappearTips(string text,Transform parent,int mindex = 0) {
        GameObject tipsobj = Instantiate(DisppearTips);
        tipsobj.GetComponent<Lorroren_PanelDisappearTween>().text.text=text;
        tipsobj.transform.SetParent(parent,false);
        tipsobj.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        tipsobj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        tipsobj.SetActive(true);
        return tipsobj;
    }
    /// <summary>
    /// 实例化道具界面
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public GameObject InitWupinTips(string text,Transform parent) {
        GameObject tipsobj = Instantiate(WupinTips);
        // The prefab needs a child at Tips/Text with a Text component; Find returns null otherwise
        // and the call throws.
        tipsobj.transform.Find("Tips/Text").GetComponent<Text>().text = text;
        tipsobj.transform.SetParent(parent, false);
        tipsobj.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        tipsobj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        tipsobj.SetActive(true);
        return tipsobj;
    }
    /// <summary>
    /// 保存最大关卡ID
    /// </summary>
    /// <returns></returns>
    public string saveMaxStageID()
    {
        // Joins with commas then drops the last one: {3, 5} builds "3,5," and returns "3,5". An
        // empty array makes Substring get length -1 and throw.
        string s = string.Empty;
        for (int i = 0; i < MaxStageID.Length; i++)
        {
            s += MaxStageID[i] + ",";
        }
        return s.Substring(0, s.Length - 1);
    }
    /// <summary>
    /// 将关卡星级总和为int类型
    /// </summary>
    /// <returns></returns>
    public int toIntTotalStar()
    {
        int sum = 0;
        for (int i = 0; i < StageStarNum.Length; i++)
        {
            sum += StageStarNum[i];
        }
        return sum;
    }
    /// <summary>
    /// 将关卡的星级和为string类型
    /// </summary>
    /// <returns></returns>
    public string toStringTotalStar()
    {
        string s = string.Empty;
        for (int i = 0; i < StageStarNum.Length; i++)
        {
            s += StageStarNum[i] + ",";
        }
        return s.Substring(0, s.Length - 1);
    } 

    /// <summary>
    /// 将Long  转换为每日挑战
    /// </summary>
    public void formatLongToDTimeStr()//Long  转换为每日挑战
    {
        // Splits milliseconds into unpadded h:m:s: 3725000 ms is 3725 s, then 62 min 5 s, then 1 h
        // 2 min, shown as 1:2:5.
        if (dailyTime > 0)
        {
            string res = string.Empty;
            int hour = 0;
            int minute = 0;
            int second = 0;//秒
            second = dailyTime / 1000;
            if (second >= 60)
            {
                minute = second / 60;
                second = second % 60;
            }
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
            res = "" + hour + ":" + minute + ":" + second;
            TipsText = "每日挑战还剩 <color=#3EEFFF>" + res + "</color> 更新";
            // Each call comes once a second from InvokeRepeating, so one second is taken per call.
            dailyTime -= 1000;
        }
        if (rewardTime > 0)
        {
            string res = string.Empty;
            int hour = 0;
            int minute = 0;
            int second = 0;//秒
            second = rewardTime / 1000;
            if (second >= 60)
            {
                minute = second / 60;
                second = second % 60;
            }
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
            res = "" + hour + ":" + minute + ":" + second;
            DailyCountDown.text = "奖励还剩 <color=#3EEFFF>" + res + "</color> 更新";
            rewardTime -= 1000;
        }
        else
        {
            // Any rewardTime not above 0, negatives included, hides the countdown and shows the
            // reward icon; getReward accepts a claim in the same range.
            DailyCountDown.gameObject.SetActive(false);
            rewardIcon.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示能量计时器的方法
    /// </summary>
    private void energyCountdown()
    {
        if (GetInstance().energyTime > 0)
        {
            String res = String.Empty;
            long hour = 0;
            long minute = 0;
            long second = 0;//秒
    
            second = GetInstance().energyTime / 1000;
            if (second >= 60)
            {
                minute = second / 60;
                second = second % 60;
            }
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
            // Only minutes and seconds are printed, zero-padded: 600000 ms is 600 s, or 10 min 0
            // s, shown as 10:00.
            res = minute.ToString().PadLeft(2, '0') + ":" + second.ToString().PadLeft(2, '0');
        
            EnergyCountdown.text = res;
            // This line uses the field directly while the reads above go through GetInstance; they
            // are the same object once Awake has run.
            energyTime -= 1000;
            // The countdown has run out: one point of energy, saved to the labels through freshen.
            if (energyTime == 0 && PlayerData.GetInstance().player.Energy < 6) {
                PlayerData.GetInstance().player.Energy++;
                GetInstance().freshen();
            }
        }
        else if (GetInstance().energyTime==0)
        {
            // 0: the countdown has run out (its point given above) or never ran (a new start, a
            // full bar just spent). Below 6 a new one starts; no point comes before it runs out.
            if (PlayerData.GetInstance().player.Energy < 6)
            {
                // 600000 ms at 1000 per call needs 600 calls, about ten minutes.
                GetInstance().energyTime = 600000;
                    
            }
            else {
                EnergyCountdown.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Offline this does nothing; while rewardTime is above 0 it hides the icon and shows a short
    /// tip instead of sending a request.
    /// </summary>
    public void getReward() {
        if (netstage != NETSTATE.offline)
        {
            if (rewardTime <= 0)
            {
                Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("签到奖励");
                rewardIcon.gameObject.SetActive(true);
                RewardRequestPacket reward = new RewardRequestPacket();
                reward.data = new RewardRequestPacket.Data();

                PLayerInfo.GetInstance().ShowLoadingPanel();
                // The lambda runs only when the reply arrives, so the loading panel stays up until
                // then; null is passed as the error callback.
                BaseController.GetInstance().GetSocketConnection(RewardResponsePacket.opCode, reward, true, (BaseServerPacket packet) =>
                {
                    PLayerInfo.GetInstance().CloseLoadingPanel();

                    RewardResponsePacket p = packet as RewardResponsePacket;
                    string rewardText = string.Empty;
                    for (int i = 0; i < p.drop.Length; i++)
                    {
                        // Convert.ToInt32 needs a numeric iid, and integer division by 1000000
                        // keeps the digits above the last six as the category, e.g. 3000012 gives
                        // 3; ids matching no case add nothing and no text.
                        switch (Convert.ToInt32(p.drop[i].iid) / 1000000)
                        {
                            case ItemConstant.ItemMoneny://金币
                                PlayerData.GetInstance().player.Gold += p.drop[i].num;
                                rewardText += "得到金币 * " + p.drop[i].num.ToString() + "\n";
                                DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
                                break;
                            case ItemConstant.HighPromptKeyword: //高级道具碎片
                                Prompt highPrompt = PlayerData.GetInstance().promptList[p.drop[i].iid];
                                highPrompt.Num += p.drop[i].num;
                                rewardText = rewardText + "得到元素碎片 * " + p.drop[i].num.ToString() + "\n";
                                DBController.GetInstance().SavePromptData(highPrompt);
                                break;
                            case ItemConstant.DropItemKeyword://游戏掉落道具
                                Prompt mdropprompt = PlayerData.GetInstance().dropitemList[p.drop[i].iid];
                                mdropprompt.Num += p.drop[i].num;
                                rewardText = rewardText + "游戏道具 * " + p.drop[i].num.ToString() + "\n";
                                DBController.GetInstance().SavePromptData(mdropprompt);
                                break;
                        }
                    }
                    GetInstance().InitTips(rewardText,Panel.transform);
                    GetInstance().rewardIcon.gameObject.SetActive(false);
                    // resetTime becomes the new reward countdown in milliseconds; DailyCountDown
                    // is shown again so formatLongToDTimeStr can fill it.
                    GetInstance().rewardTime = p.resetTime;
                    GetInstance().DailyCountDown.gameObject.SetActive(true);
                    GetInstance().freshen();
                    DBController.GetInstance().SavePlayerData(PlayerData.GetInstance().player);
                }, null);
            }
            else
            {
                rewardIcon.gameObject.SetActive(false);
                GetInstance().InitDisappearTips("时间未到 无法领取", Panel.transform);
            }
        }
    }
    /// <summary>
    /// 进入商店叹号显示
    /// </summary>
    public void showShopping()
    {
        GetInstance().InitDisappearTips("敬请期待", GetInstance().gameObject.transform);
    }
    /// <summary>
    /// Shows the bag tip icon when BagUI.PromptTishi returns true, re-enables the daily button and
    /// reloads the arrays and labels through GetPlayerData; it does not hide the icon when the
    /// check is false.
    /// </summary>
    public void freshen()
    {

        if (Bag.GetComponent<BagUI>().PromptTishi())
        {
            GetInstance().isShowBagTipsIcon = true;
            GetInstance().ShowBagTipsIcon();
        }

        DailyButton.SetActive(true);
        GetPlayerData();
    }

}
