/*
 * Drives the login screen and the load into the game. Awake writes default settings on first
 * launch or reloads saved ones, and Start records the network kind and shows the login button.
 * Login then runs a chain of server calls through BaseController: a visitor HTTP request, a socket
 * connection, loading or creating the player, and entering the game. GetPlayData copies the
 * enter-game response into the PlayerData and PLayerInfo singletons and requests sign-in data.
 * LocalLoading animates the progress bar, then loads MapScene for a player at guide step 0 and
 * HomeScene otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class LoadWaiting : MonoBehaviour
{
    /// <summary>
    /// Set by Awake and returned by getSingle, so it refers to the most recently woken instance.
    /// </summary>
    private static LoadWaiting single;
    public Image loadbar;
    public GameObject loadbg;
    public GameObject loginButton, qqloginButton, wxloginButton, SignInGameObject;
    public Text loadingText, loadingText1;
	public RectTransform rect;
	public RectTransform ballRect;
    public GameObject registerUI, loginUI;
    public string[] tishi = { "加载时不会耗费流量哦", "游戏虽好玩，也要注意休息哦", "恶搞提示：正在连接手机电池，准备爆炸。", "恶搞提示：控制端口连接中.......", "恶搞提示：思维界面加载中......", "恶搞提示：正在分享位置给羊教授......", "恶搞提示：正在加载老板告警系统....." };
    private int plainTipIndex, jokeTipIndex;

    private void Awake()
    {
        single = this;
        // A missing INIT key reads as 0, so only a first launch, or one after the prefs were
        // cleared, writes defaults; later launches let SettingUI load the stored values.
        if (PlayerPrefs.GetInt("INIT", 0) == 0)
        {
            InitData();
        }
        else
        {
            PLayerInfo.GetInstance().Setting.GetComponent<SettingUI>().LoadSetting();
        }
    }

    public static LoadWaiting getSingle()
    {
        return single;
    }

    private void InitData()
    {
        PlayerPrefs.SetFloat("MUSICSLIDER", 1.0f);
        PlayerPrefs.SetFloat("SOUNDSLIDER", 1.0f);
        PlayerPrefs.SetFloat("SPEEDSLIDER", 0.2f);
        PlayerPrefs.SetInt("SOUND", 1);
        PlayerPrefs.SetInt("MUSIC", 1);
        PlayerPrefs.SetInt("EFFECT", 1);
        PlayerPrefs.SetInt("DRAG", 1);
        // Setting INIT to 1 sends every later Awake to the LoadSetting branch.
        PlayerPrefs.SetInt("INIT", 1);
    }

    void Start()
    {
        // Both reachable kinds show the daily button and countdown and record the kind; with no
        // reachability neither branch runs, and netstage keeps its earlier value, which Login
        // compares with NOTINTERNET.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//wifi可用方法
        {
            PLayerInfo.GetInstance().DailyCountDown.gameObject.SetActive(true);
            PLayerInfo.GetInstance().DailyButton.SetActive(true);
            PLayerInfo.GetInstance().netstage = NETSTATE.WIFI;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            PLayerInfo.GetInstance().DailyButton.SetActive(true);
            PLayerInfo.GetInstance().DailyCountDown.gameObject.SetActive(true);
            PLayerInfo.GetInstance().netstage = NETSTATE.CARRIERDATA;
        }
        loginButton.SetActive(true);
        loadbg.SetActive(false);
        // Random.Range with ints excludes the maximum: plainTipIndex picks one of the first two plain
        // tips, jokeTipIndex one of the five joke tips.
        plainTipIndex = UnityEngine.Random.Range(0, 2);
        jokeTipIndex = UnityEngine.Random.Range(2, 7);
    }



    public void Login()
    {
        SoundController.Sound.Click();
        loginButton.SetActive(false);
        qqloginButton.SetActive(false);
        wxloginButton.SetActive(false);
        loadbg.SetActive(true);
		// These values match LocalLoading's first step, i = 5: 1094*5/89 is 61 in integer math,
		// the ball sits at 61-546 = -485, and 5/89 of 100 rounds to 6%, so the bar does not jump
		// when the loop starts.
		rect.sizeDelta = new Vector2 (61, 43);
		ballRect.localPosition = new Vector3 (-485, -1.3f, 0);
        loadingText.text = Mathf.Round(5 / 89.0f * 100).ToString() + "%";
        loadingText1.text = "正在联接网络";
        Lorroren_GameDataStatisticalAnalysis._Instince.Login(PlayerData.GetInstance().player.ID);
        if (PLayerInfo.GetInstance().netstage == NETSTATE.NOTINTERNET)
        {
            LoginFailed();
        }
        else {
            NetLoading();
        }
    }

    /// <summary>
    /// Asks for a retry and gives back the login buttons and screen that Login hid.
    /// </summary>
    private void LoginFailed()
    {
        PLayerInfo.GetInstance().InitTips("请检查网络连接后重试！", PLayerInfo.GetInstance().Panel.transform);
        loginButton.SetActive(true);
        qqloginButton.SetActive(true);
        wxloginButton.SetActive(true);
        loadbg.SetActive(false);
    }

    IEnumerator LocalLoading()
    {
        PLayerInfo.GetInstance().freshen();

        // Steps 5 to 89 fill the bar: at i = 89 the width is 1094, the ball is at 548 and the text
        // reads 100%. Each step waits for the end of a frame, so the fill takes 85 frames.
        for (int i = 5; i < 90; i++)
        {
			rect.sizeDelta = new Vector2 (1094*i/89, 43);
			ballRect.localPosition = new Vector3 (1094*i/89-546, -1.3f, 0);
            loadingText.text = Mathf.Round(i / 89.0f * 100).ToString() + "%";
            // Steps up to 45 show the plain tip picked in Start; later steps show the joke tip.
            if (i <= 45)
            {
                loadingText1.text = tishi[plainTipIndex];
            }
            else if (i <= 90)
            {
                loadingText1.text = tishi[jokeTipIndex];
            }
            yield return new WaitForEndOfFrame();
        }

		// The step comes from isEndGuide, which GetPlayData stores before this coroutine is
		// started on both the create and the enter path.
		if(HelpInfo.help.step == 0)
        {
            // These IDs start the tutorial at the first stage: DataLoader turns the last digit 1
            // into stage index 0, and with MODE 1 and isShowEnhance set it opens level 12100001
            // directly instead of the stage list.
            PLayerInfo.GetInstance().currentStageID = 11100001;
            PLayerInfo.GetInstance().currentLevelID = 12100001;
            PLayerInfo.MODE = 1;
            PLayerInfo.GetInstance().ShowCollider(true);
            HelpInfo.help.Panel.SetActive(true);
            DataLoader.isShowEnhance = true;
			UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");


        }


        else
        {
            SceneManager.LoadScene("HomeScene");
        }

    }
    /// <summary>
    ///  与后台交互
    /// </summary>
    private void NetLoading()
    {
        // Chain: HTTP request 2 gives the socket host and port, then socket 10 loads the player.
        // Error 3 there runs 11 (create) and then 12 (enter). An HTTP error stops the chain here
        // and gives the login back.
        PLayerInfo.GetInstance().freshen();
        VisitorRequestPacket p = new VisitorRequestPacket();
        p.rid = PlayerData.GetInstance().player.ID;
        BaseController.GetInstance().GetHttpConnection((int)HttpMethodId.CLIENT_VISITOR, p, (packet) =>
        {
            // The handler starts a coroutine because the socket setup has to be waited on.
            StartCoroutine(VisitorResult((VisitorResponsePacket)packet));
        }, (errorid) =>
        {
            LoginFailed();
        });

    }
    IEnumerator VisitorResult(VisitorResponsePacket vrsp)
    {
        // TickController is added once, before the socket is opened; a retried login keeps it.
        GameObject netController = GameObject.Find("NetController");
        if (netController.GetComponent<TickController>() == null)
            netController.AddComponent<TickController>();
        // Yielding on the nested coroutine holds back the player-data request until the socket
        // setup routine has finished.
        yield return StartCoroutine(BaseController.GetInstance().SetWebSocketConnecction(vrsp.hostname, vrsp.port));
        LoadNetPlayerData(PlayerData.GetInstance().player.ID);
    }
    void LoadNetPlayerData(string mrid)
    {
        LoadPlayerDataRequestPacket p = new LoadPlayerDataRequestPacket();
        p.data = new LoadPlayerDataRequestPacket.Data(PlayerData.GetInstance().player.ID);
        PLayerInfo.GetInstance().ShowLoadingPanel();
        // The success packet is read as an EnterGameResponsePacket and passed on, and EnterGame
        // then sends its own enter request.
        BaseController.GetInstance().GetSocketConnection(LoadPlayerDataRequestPacket.id, p, true, (packet) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            EnterGame(packet as EnterGameResponsePacket);//得到返回的数据，跳转
        }, (errorID) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            LoadPlayerDataError(errorID);
        });
    }
    private void LoadPlayerDataError(int error)
    {
        // Only code 3 starts player creation; any other code ends the chain here, after the caller
        // has closed the loading panel.
        if (error == 3)
        {
            CreatePlayerRequestPacket p = new CreatePlayerRequestPacket();
            p.data = new CreatePlayerRequestPacket.Data(PlayerData.GetInstance().player.ID);
            BaseController.GetInstance().GetSocketConnection(CreatePlayerRequestPacket.id, p, true, (packet) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
                // Creation success goes on to the same enter request that EnterGame sends.
                CreatePlayer();
            }, (errorID) =>
            {
                PLayerInfo.GetInstance().CloseLoadingPanel();
            });
        }
    }
    /// <summary>
    /// 创建角色成功后即完成进入游戏
    /// </summary>
    public void CreatePlayer()
    {
        EnterGameRequestPacket p = new EnterGameRequestPacket();
        p.data = new EnterGameRequestPacket.Data();
        PLayerInfo.GetInstance().ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(EnterGameRequestPacket.id, p, true, (packet) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            // Player data is stored before LocalLoading starts, so the guide step it checks is
            // already set.
            GetPlayData(packet as EnterGameResponsePacket, true);
            StartCoroutine(LocalLoading());
        }, (errorID) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            LoginFailed();
        });
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    /// <param name="egrp"></param>
    public void EnterGame(EnterGameResponsePacket egrp)
    {
        EnterGameRequestPacket p = new EnterGameRequestPacket();
        p.data = new EnterGameRequestPacket.Data();
        PLayerInfo.GetInstance().ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(EnterGameRequestPacket.id, p, true, (packet) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            GetPlayData(packet as EnterGameResponsePacket, false);
            StartCoroutine(LocalLoading());
        }, (ErrorID) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            LoginFailed();
        });
    }
    /// <summary>
    /// 存储玩家资料
    /// </summary>
    /// <param name="egp"></param>
    private void GetPlayData(EnterGameResponsePacket egp, bool cheat = false)
    {
        PlayerData pd = PlayerData.GetInstance();
        pd.player.Gold = egp.gold;
        pd.player.Diamond = egp.jewel;
        pd.player.Energy = egp.power;
        pd.player.Stars = getTotalStar(egp.stars);                  

        // Every known prompt item takes its count from the response, or 0 when the response lacks
        // its key, and is saved to the database; drop items below follow the same rule.
        foreach (KeyValuePair<string, Prompt> item in PlayerData.GetInstance().promptList)
        {
            if (egp.items.ContainsKey(item.Key))
            {
                item.Value.Num = egp.items[item.Key].num;
            }
            else
            {
                item.Value.Num = 0;
            }
            //存储
            DBController.GetInstance().SavePromptData(item.Value);
        }

        foreach (KeyValuePair<string, Prompt> item in PlayerData.GetInstance().dropitemList)
        {
            if (egp.items.ContainsKey(item.Key))
            {
                item.Value.Num = egp.items[item.Key].num;
            }
            else
            {
                item.Value.Num = 0;
            }
            DBController.GetInstance().SavePromptData(item.Value);
        }
        HelpInfo.help.step = egp.isEndGuide;
        PLayerInfo.GetInstance().dailyTime = egp.day_pve_time;
        PLayerInfo.GetInstance().rewardTime = egp.drop_reset_time;
        PLayerInfo.GetInstance().energyTime = GetEnergyCountDown(egp.restore_power_time);
        // A reset time of 0 shows the reward icon in place of the daily countdown; any other value
        // hides the icon and shows the countdown.
        if (egp.drop_reset_time == 0)
        {
            PLayerInfo.GetInstance().DailyCountDown.gameObject.SetActive(false);
            PLayerInfo.GetInstance().rewardIcon.gameObject.SetActive(true);
        }
        else
        {
            PLayerInfo.GetInstance().rewardIcon.gameObject.SetActive(false);
            PLayerInfo.GetInstance().DailyCountDown.gameObject.SetActive(true);
        }
        Lorroren_GameDataStatisticalAnalysis._Instince.SendPing();
        //这里做签到数据
        SignInDataRequestPacket p = new SignInDataRequestPacket();
        Lorroren_SignInController signInController = SignInGameObject.GetComponent<Lorroren_SignInController>();

        // The player record is written to the database only inside this success handler; item
        // counts were already saved above.
        BaseController.GetInstance().GetSocketConnection(SignInDataRequestPacket.id, p, true, (packet) =>
        {
            SignInDataResponsePacket spi = packet as SignInDataResponsePacket;

            //设置之前的签到数据，如何设置显示状态信息和显示列表信息
            int i = 0;
            bool isCanSignIn = true;
            // Entries are walked in the dictionary's enumeration order, and the counter i pairs
            // the n-th entry with SignInItems[n] and with key n+1 in the sign-in response.
            foreach (KeyValuePair<string, EnterGameResponsePacket.signItems> item in egp.sign)
            {
                Lorroren_SignInItem sw = signInController.SignInItems[i].GetComponent<Lorroren_SignInItem>();
                if (item.Value.isSign == 0)
                {
                    sw.Status = false;
                    sw.Init();
				}
                else {
                    
                    sw.Status = true; 
					// Each list value is read as "icon,count": for "101,50" the sprite is loaded
					// from the icon folder under the name 101 and the count is 50.
					string iconid = spi.list[(i+1).ToString()].Split(',')[0];
					string num = spi.list[(i+1).ToString()].Split(',')[1];
					sw.Init(Resources.Load("Textrues/UI/自然/Icon/"+iconid
						, typeof(Sprite)) as Sprite,int.Parse(num));
				}
               
                // If several entries can be signed, the last one sets currentIndex, and
                // isCanSignIn stays true once set.
                if (item.Value.isCanSign == 1)
                {
                    isCanSignIn = false;
                    signInController.currentIndex = i;
                    signInController.isCanSignIn = true;
                }
                i++;
            }
            // Shown only when no entry had isCanSign equal to 1.
            signInController.SingInDont_Button.SetActive(isCanSignIn);
            DBController.GetInstance().SavePlayerData(pd.player);

        }, (Error) =>
        {
            PLayerInfo.GetInstance().CloseLoadingPanel();
            Debug.Log("签到数据获取失败");
        });
    }

    private string getTotalStar(EnterGameResponsePacket.N_stars n_stars)
    {
        // Star counts are kept as one comma-joined string, so 3, 5 and 2 become "3,5,2".
        return n_stars.oneStar + "," + n_stars.twoStar + "," + n_stars.threeStar;
    }

    public void ShowRegisterUI()
    {
        registerUI.SetActive(true);
    }

    public void ShowLoginUI()
    {
        loginUI.SetActive(true);
    }

    public long GetEnergyCountDown(long t)
    {
        long result = 0;
        // The epoch is converted to local time so both sides of the subtraction below are local
        // times.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        // Divides ticks by 10000, so curMilliseconds is in milliseconds since the epoch, on the same
        // scale as t.
        long curMilliseconds = (System.DateTime.Now.Ticks - startTime.Ticks) / 10000;
        // A t of 0 gives a difference of 0, which skips the countdown and returns 0.
        long dif = t == 0 ? 0 : curMilliseconds - t;

        if (dif != 0)
        {
            PLayerInfo.GetInstance().EnergyCountdown.gameObject.SetActive(true);
            // Subtracts the elapsed time from 600000 ms and truncates to a multiple of 10000: an
            // elapsed 125000 gives 475000, then 470000. Elapsed times from 610000 on give negative
            // results.
            result = (10 * 60 * 1000 - dif) / 10000 * 10000;
        }
        return result;
    }

    public static DateTime GetDateTimeFrom1970Ticks(long milliseconds)// 根据1970年到现在经过的毫秒生成当前时间
    {
        // Adds the milliseconds to the local-time epoch, so 3600000 gives one hour after it.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        //DateTime 隐藏后台存储就是从1.1对0:0:0:000开始的时间毫秒数
        return startTime.AddMilliseconds(milliseconds);
    }

}
