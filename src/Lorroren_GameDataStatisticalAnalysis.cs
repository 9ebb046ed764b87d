/*
 * Sends gameplay analytics to three places: the Umeng and TalkingData SDKs, and a self-hosted log
 * server that receives JSON over HTTP. Awake keeps a single instance alive across scenes. Start
 * sets up both SDKs with the channel name and fills proName, the table of translation dictionaries
 * that most server-log methods index. Each public event method builds attribute dictionaries for
 * the SDKs, then turns its Chinese labels into English keys through proName[logIndex - 1] and
 * starts a SendGameDataToLog coroutine carrying the player ID, step number and local time. Update
 * measures FPS and ping latency all the time, and Performance_DataStatisical samples those values
 * every ten seconds once it has been started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
//友盟引用
using AOT;
using Umeng;
using LitJson;

public class Lorroren_GameDataStatisticalAnalysis : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; later copies of this component destroy their own GameObject,
    /// so callers reach the analytics only through this field.
    /// </summary>
    public static Lorroren_GameDataStatisticalAnalysis _Instince;
    /// <summary>
    /// Both keys are read only in Init, so changing them after Start has no effect.
    /// </summary>
    public static string UmengAppKey = "YOUR_UMENG_APP_KEY";
    public static string TalkingDataKey = "YOUR_TALKINGDATA_APP_ID";

    /// <summary>
    /// Written by DailyStart_DataStatisical and read by DailyEnd_DataStatisical, so a challenge end
    /// reports the level of the most recent start, or 0 if none has started.
    /// </summary>
    public int currentDailyLevel = 0;
    /// <summary>
    /// Update_DataStatisical's indexes: 1 需要更新 2 取消更新 3 更新成功.
    /// </summary>
    public class M_CheckUpdateState
    {
        public const int CheckUpdateSuccess = 1;
        public const int NoUpDateQuitGame = 2;
        public const int NoUpDateGoHome = 3;
    }

    /// <summary>
    /// Channel names passed to both SDKs; PlaceIndex picks one, so with a single entry any
    /// PlaceIndex other than 0 makes Init throw IndexOutOfRangeException.
    /// </summary>
    private string[] PlaceName = new string[1] { "TapTap" };
    public static int PlaceIndex = 0;

    /// <summary>
    /// Seconds of frames averaged for each FPS reading; Update replaces m_FPS once more than this
    /// much time has passed.
    /// </summary>
    public float fpsMeasuringDelta = 2.0f;

    /// <summary>
    /// Accumulators for the current FPS window, reset together whenever a reading is taken.
    /// </summary>
    private float timePassed;
    private int m_FrameCount = 0;
    private float m_FPS = 0.0f;

    /// <summary>
    /// Ping in flight, polled by Update; null between the end of one probe and the next SendPing.
    /// </summary>
    private Ping ping;
    /// <summary>
    /// Round-trip time of the last finished ping, copied from Ping.time and reported by
    /// Performance_DataStatisical.
    /// </summary>
    private float delayTime;


    /// <summary>
    /// Host used both for the ping probes and for the log server URL on port 7000.
    /// </summary>
    public string IP = "203.0.113.10";
    /// <summary>
    /// One translation dictionary per log step, indexed by logIndex - 1; filled by initProName
    /// during Start, so logging calls made before Start throw ArgumentOutOfRangeException.
    /// </summary>
    private List<Dictionary<string, string>> proName = new List<Dictionary<string, string>>();
    /// <summary>
    /// Payload of one server log entry; JsonMapper.ToJson serialises these public fields by name,
    /// so renaming a field changes the JSON the server receives.
    /// </summary>
    public class GameDataProtocol
    {
        public string rid = string.Empty;
        public string logId = string.Empty;
        public string time = string.Empty;
        /// <summary>
        /// Replaced by the constructor argument, which is null for the steps that carry no details.
        /// </summary>
        public Dictionary<string, string> state = new Dictionary<string, string>();
        public GameDataProtocol(string rId, string LogID, string Time, Dictionary<string, string> State)
        {
            rid = rId;
            logId = LogID;
            time = Time;
            state = State;
        }
    }
    
    // *********************************************************
    //                                                 本地数据记录
    // *********************************************************
    #region 本地数据记录
    bool isPerformanceStart = false;
    #endregion

    /// <summary>
    /// Makes the first instance survive scene loads and removes any later duplicate, such as one
    /// placed in a scene that is loaded again; the duplicate's whole GameObject is destroyed, not
    /// just this component.
    /// </summary>
    void Awake()
    {
        print(getCurrentTime());
        if (_Instince == null)
        {
            DontDestroyOnLoad(gameObject);//切换场景时不销毁
            _Instince = this;
        }
        else
        {
            if (_Instince != this)
            {
                Destroy(gameObject);
            }
        }
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Starts the ten-second performance sampler with no delay; unlike SendPing it neither checks
    /// nor sets isPerformanceStart.
    /// </summary>
    public void stratPerformance()
    {
        InvokeRepeating("Performance_DataStatisical", 0, 10);
    }

    #region 初始化
    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        Debug.Log("初始化友盟 、 TalkingData====>渠道：" + PlaceName[PlaceIndex]);
        Analytics.StartWithAppKeyAndChannelId(UmengAppKey, PlaceName[PlaceIndex]);
        TalkingDataGA.OnStart(TalkingDataKey, PlaceName[PlaceIndex]);
        // Must run before any logging method that indexes proName, since the list is empty until
        // then.
        initProName();
    }
    #endregion
    #region 游戏数据统计
    /// <summary>
    /// 数据统计接口——更新
    /// 步骤1：更新
    /// </summary>
    /// <param name="updateIndex">1 需要更新 2 取消更新 3  更新成功</param>
    public void Update_DataStatisical(int updateIndex)
    {
        // Each event method fixes its own logIndex; it is both the step number sent as logId and,
        // minus one, the index of its proName dictionary.
        int logIndex = 1;
        string result = string.Empty;
        // Example: updateIndex 2 gives result 取消更新, which proName[0] turns into the log pair
        // UpDateResult = CancelUpdate.
        switch (updateIndex)
        {
            case 1:
                result = "需要更新";
                break;
            case 2:
                result = "取消更新";
                break;
            case 3:
                result = "更新成功";
                break;
            // Any other index leaves result without a matching key; the SDK events still fire, but
            // the proName[0] lookup below throws KeyNotFoundException and no log is posted.
            default:
                break;
        }
        Debug.Log("更新 ======> "+result);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("更新结果", result);
        Analytics.Event("更新数据统计", eventDic);
        // TalkingData takes object values while Umeng takes strings, so each SDK gets its own
        // dictionary with the same pairs.
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("更新结果", result);
        TalkingDataGA.OnEvent("更新数据统计", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        // Both key and value are translated, so the server sees English names only.
        logDic.Add(proName[logIndex - 1]["更新结果"], proName[logIndex - 1][result]);
        // PlayerData.GetInstance().player.ID must be set before any event is logged; it is read
        // when the event is raised, not when the request is sent.
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤2：登录
    /// </summary>
    /// <param name="userId">GameData.Instince.player.ID</param>
    public void Login(string userId)
    {
        int logIndex = 2;
        Debug.Log("Login ======> "+userId);
        // Sign-in is reported to both SDKs with the same userId.
        GA.ProfileSignIn(userId);
        TDGAAccount.SetAccount(userId);
        // The server entry uses the stored player ID rather than userId and carries no details, so
        // its state serialises as null.
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), null)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤3：登录加载页面 资源加载情况
    /// </summary>
    /// <param name="result">加载结果 true  false</param>
    public void LoadingResult(bool result)
    {
        int logIndex = 3;
        Debug.Log("登录加载状态 ======> result:" + result);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("加载结果", result ? "通过" : "失败");
        Analytics.Event("登录加载状态", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("加载结果", result ? "通过" : "失败");
        TalkingDataGA.OnEvent("登录加载状态", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        // Example: result false maps to the pair LoadResult = LoadFailed.
        logDic.Add(proName[logIndex - 1]["加载结果"], proName[logIndex - 1][result ? "通过" : "失败"]);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤4：进入游戏场景
    /// </summary>
    public void NoviceGuidance_DataStatisical(int step,string eventName)
    {
        int logIndex = 4;
        Debug.Log("新手引导 ======> " + step + "eventName："+eventName);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("步骤", step.ToString());
        // eventName is optional; null leaves only the step attribute in all three dictionaries.
        if (eventName != null)
            eventDic.Add("操作事件", eventName);
        Analytics.Event("新手引导", eventDic);


        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        // TalkingData gets step as a number, Umeng and the server as text.
        talkingDataEventDic.Add("步骤", step);
        if (eventName != null)
            talkingDataEventDic.Add("操作事件", eventName);
        TalkingDataGA.OnEvent("新手引导", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["步骤"], step.ToString());
        if (eventName != null)
            logDic.Add(proName[logIndex - 1]["操作事件"], proName[logIndex - 1][eventName]);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤5：进入关卡
    /// 关卡类型：教学1-1，免费1-2，战斗1-3，测转1-7；
    /// </summary>
    /// <param name="level"></param>
    public void StartLevel(string level)
    {
        int logIndex = 5;
        Debug.Log("进入关卡 ======> " + level);
        // Opens the level in both SDKs; FinishLevel or FailLevel with the same level string closes
        // it.
        GA.StartLevel(level);
        TDGAMission.OnBegin(level);
        //Log
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["关卡ID"], level);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤6：通过关卡或关卡失败
    /// </summary>
    /// <param name="level"></param>
    public void FinishLevel(string level)
    {
        int logIndex = 6;
        Debug.Log("通过关卡 ======> " + level);
        GA.FinishLevel(level);
        TDGAMission.OnCompleted(level);
        //Log
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["关卡ID"], level);
        // Result is a literal rather than a proName lookup; FailLevel writes Failed under the same
        // step number.
        logDic.Add(proName[logIndex - 1]["结果"], "Success");
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// cause goes only to TalkingData; Umeng and the server receive no reason.
    /// </summary>
    public void FailLevel(string level, string cause)
    {
        int logIndex = 6;
        Debug.Log("未通过关卡 ======> " + level);
        GA.FailLevel(level);
        TDGAMission.OnFailed(level, cause);
        //Log
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["关卡ID"], level);
        logDic.Add(proName[logIndex - 1]["结果"], "Failed");
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 游戏内或游戏外操作事件
    /// 步骤7：点击摆放方块，出现屏障
    /// 步骤8：返回章节
    /// 步骤12：返回
    /// </summary>
    /// <param name="levelID"></param>
    /// <param name="eventName"></param>
    public void PlayerEventsForGame(string levelID, string eventName)
    {
        int logIndex = 7;
        Debug.Log("游戏中玩家操作 ======> 关卡ID:" + levelID + "|操作事件:" + eventName);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("关卡ID", levelID);
        eventDic.Add("操作事件", eventName);
        Analytics.Event("游戏中玩家操作", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("关卡ID", levelID);
        talkingDataEventDic.Add("操作事件", eventName);
        TalkingDataGA.OnEvent("游戏中玩家操作", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["关卡ID"], levelID);
        // eventName is logged as given, not translated through proName[6].
        logDic.Add(proName[logIndex - 1]["操作事件"], eventName);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤9：战斗结束后按钮点击统计
    /// </summary>
    /// <param name="levelID"></param>
    /// <param name="eventName"></param>
    public void LeaveBattleButtonClick_DataStatisical(string levelID, string eventName)
    {
        int logIndex = 8;
        Debug.Log("战斗结束后按钮点击统计 ======> 关卡ID:" + levelID + "|操作事件:" + eventName);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("关卡ID", levelID);
        eventDic.Add("操作事件", eventName);
        Analytics.Event("战斗结束后按钮点击统计", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("关卡ID", levelID);
        talkingDataEventDic.Add("操作事件", eventName);
        TalkingDataGA.OnEvent("战斗结束后按钮点击统计", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["关卡ID"], levelID);
        // eventName is logged as given, not translated through proName[7].
        logDic.Add(proName[logIndex - 1]["操作事件"], eventName);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 按章节记录，特殊事件记录最后一关
    /// 步骤10：点击下一关卡，出现屏障过滤器
    /// </summary>
    /// <param name="stageID"></param>
    /// <param name="eventName"></param>
    public void LastLevel_DataStatisical(string stageID, string eventName)
    {
        int logIndex = 9;
        Debug.Log("每章节最后一关特殊记录 ======> 章节ID:" + stageID + "|操作事件:" + eventName);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("章节ID", stageID);
        eventDic.Add("操作事件", eventName);
        // Both SDKs receive this under the same event name as PlayerEventsForGame; the 章节ID
        // attribute, not the event name, separates the two.
        Analytics.Event("游戏中玩家操作", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("章节ID", stageID);
        talkingDataEventDic.Add("操作事件", eventName);
        TalkingDataGA.OnEvent("游戏中玩家操作", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["章节ID"], stageID);
        logDic.Add(proName[logIndex - 1]["操作事件"], eventName);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤11：已解锁主题ID（由于现在暂时未开放，现需要尽快了解最后玩的章节）
    /// </summary>
    /// <param name="stageID"></param>        
    public void StageUnLock(string stageID)
    {
        int logIndex = 10;
        Debug.Log("章节解锁 ======> stageID:" + stageID);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("章节ID", stageID);
        Analytics.Event("章节解锁", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("章节ID", stageID);
        TalkingDataGA.OnEvent("章节解锁", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["章节ID"], stageID);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤12：关卡按钮点击统计,哪些关被点击的多，哪些关没有需要再考虑
    /// </summary>
    /// <param name="levelID"></param>
    public void LevelButtonClick_DataStatisical(string levelID)
    {
        int logIndex = 11;
        Debug.Log("关卡按钮点击统计 ======> 关卡ID:" + levelID);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("关卡ID", levelID);
        Analytics.Event("关卡按钮点击统计", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("关卡ID", levelID);
        TalkingDataGA.OnEvent("关卡按钮点击统计", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["关卡ID"], levelID);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤13：道具栏按钮点击统计
    /// </summary>
    public void ItemButtonClickEvent_DataStatisical(string buttonName)
    {
        int logIndex = 12;
        Debug.Log("道具栏按钮点击统计 ======> 按钮名:" + buttonName);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("按钮名", buttonName);
        Analytics.Event("道具栏按钮点击统计", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("按钮名", buttonName);
        TalkingDataGA.OnEvent("道具栏按钮点击统计", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["按钮名"], buttonName);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 数据统计接口
    /// 步骤13：游戏过程中切换到后台，退回桌面
    /// </summary>
    /// <param name="stageID"></param>
    /// <param name="levelID"></param>
    public void FirstClickBackButton_CurrentLevel(string stageID, string levelID)
    {
        int logIndex = 13;
        Debug.Log("初次点击返回时所处章节与关卡 ======> 章节ID:" + stageID + "|关卡ID:" + levelID);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("章节ID", stageID);
        eventDic.Add("关卡ID", levelID);
        Analytics.Event("初次点击返回时所处章节与关卡", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("章节ID", stageID);
        talkingDataEventDic.Add("关卡ID", levelID);
        TalkingDataGA.OnEvent("初次点击返回时所处章节与关卡", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["章节ID"], stageID);
        logDic.Add(proName[logIndex - 1]["关卡ID"], levelID);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 使用道具统计
    /// 步骤14：使用道具记录
    /// </summary>
    /// <param name="item"></param>
    /// <param name="amount"></param>
    /// <param name="price"></param>
    public void Use(string item, int amount, double price)
    {
        int logIndex = 14;
        Debug.Log("使用道具 ======> " + item + ":" + amount + ":" + price);
        // price reaches Umeng only; TalkingData and the server get item and amount.
        GA.Use(item, amount, price);
        TDGAItem.OnUse(item, amount);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["道具ID"], item);
        logDic.Add(proName[logIndex - 1]["道具数量"], amount.ToString());
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 游外操作统计
    /// 步骤15：色盲模式统计
    /// </summary>
    /// <param name="isOpen"></param>
    public void ColorAmblyopiaMode_DataStatisical(bool isOpen)
    {
        // Reported to the server only, with no SDK event.
        int logIndex = 15;
        //Log
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        // isOpen becomes State = Open or State = Close.
        logDic.Add(proName[logIndex - 1]["状态"], proName[logIndex - 1][isOpen ? "开启" : "关闭"]);
        // The current mode is read from PLayerInfo and sent through ToString without translation,
        // so the 红色弱/绿色弱/蓝色弱 entries of proName[14] are not consulted here.
        logDic.Add(proName[logIndex - 1]["色弱模式"], PLayerInfo.currentColorAmblyopiaMode.ToString());
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 每日签到统计
    /// 游外操作事件统计
    /// 步骤16：签到
    /// </summary>
    /// <param name="isSuccess"></param>
    public void SignIn_DataStatisical(bool isSuccess)
    {
        int logIndex = 16;
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        // Example: isSuccess true produces Result = Success.
        logDic.Add(proName[logIndex - 1]["签到结果"], proName[logIndex - 1][isSuccess ? "成功" : "失败"]);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 每日挑战开始
    /// </summary>
    /// <param name="dailyLevel"></param>
    public void DailyStart_DataStatisical(int dailyLevel)
    {
        int logIndex = 17;
        // Stored before anything is sent, so DailyEnd_DataStatisical can report the same level.
        currentDailyLevel = dailyLevel;
        Debug.Log("每日挑战开始 ======> dailyLevel:" + dailyLevel);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("挑战等级", dailyLevel.ToString());
        Analytics.Event("每日挑战", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("挑战等级", dailyLevel);
        TalkingDataGA.OnEvent("每日挑战", talkingDataEventDic);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        logDic.Add(proName[logIndex - 1]["挑战等级"], dailyLevel.ToString());
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    /// <summary>
    /// 每日挑战结束
    /// </summary>
    /// <param name="result"></param>
    public void DailyEnd_DataStatisical(bool result)
    {
        int logIndex = 18;
        Debug.Log("每日挑战结束 ======> result:" + result);
        //Log 
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        // Uses the level remembered from the last DailyStart_DataStatisical, because the end call
        // receives only the outcome.
        logDic.Add(proName[logIndex - 1]["挑战等级"], currentDailyLevel.ToString());
        logDic.Add(proName[logIndex - 1]["挑战结果"], proName[logIndex - 1][result?"成功":"失败"]);
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    #endregion
    #region 性能数据记录
    /// <summary>
    /// 首次进游戏场景界面时间记录
    /// </summary>
    public void FirstIntoGameScene()
    {
        int logIndex = 19;
        // Steps 19 to 22 send only the player ID, step number and time, with null state.
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), null)));
    }
    /// <summary>
    /// 首次进游入章节界面时间记录
    /// </summary>
    /// <param name="stageID"></param>
    public void FirstIntoStage(string stageID)
    {
        int logIndex = 20;
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), null)));
    }
    /// <summary>
    /// 首次进游入战斗界面时间记录
    /// </summary>
    public void FirstIntoBattle()
    {
        int logIndex = 21;
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), null)));
    }
    /// <summary>
    /// 战斗中断线情况记录
    /// </summary>
    public void FigthingLostConnection()
    {
        int logIndex = 22;
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), null)));
    }
    /// <summary>
    /// 游戏性能记录
    /// </summary>
    public void Performance_DataStatisical()
    {
        int logIndex = 23;
        Debug.Log("当前游戏性能统计 ======> " + "\nFPS:" + m_FPS + "\nMemory:" + (float)UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1000000f + "MB" + "\nPing：" + delayTime + "ms");
        // Forces a full collection and starts unloading unused assets on every sample;
        // Resources.UnloadUnusedAssets runs asynchronously, so the memory figure read just after
        // may not reflect it yet.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        // Keys are written in English directly, so proName[22], left empty, is never read.
        Dictionary<string, string> logDic = new Dictionary<string, string>();
        // m_FPS and delayTime are the latest values from Update; delayTime stays 0 until the first
        // ping finishes.
        logDic.Add("FPS", m_FPS.ToString());
        // Memory is read again here, so the posted figure can differ slightly from the logged one;
        // dividing bytes by 1,000,000 gives decimal megabytes, for example 157,286,400 bytes →
        // 157.2864.
        logDic.Add("Memory", ((float)UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1000000f).ToString());
        logDic.Add("Ping", delayTime.ToString());
        // Requires PLayerInfo.GetInstance() to return an instance whenever the sampler fires.
        logDic.Add("isFighting", PLayerInfo.GetInstance().isFighting.ToString());
        StartCoroutine(SendGameDataToLog(new GameDataProtocol(PlayerData.GetInstance().player.ID, logIndex.ToString(), getCurrentTime(), logDic)));
    }
    #endregion
    #region 获取奖励
    /// <summary>
    /// 获得奖励
    /// </summary>
    /// <param name="item">道具类型</param>
    /// <param name="amount">道具数量</param>
    /// <param name="source">奖励途径</param>
    public void GetRewards(string item, int amount, GA.BonusSource source)
    {
        Debug.Log("获得奖励 ======> "+item+":"+amount+":"+source);
        // Umeng receives a price of 0 and TalkingData a custom 获得奖励 event; nothing goes to the log
        // server.
        GA.Bonus(item, amount,0, source);

        // 道具ID、数量、渠道
        Dictionary<string, object> eventDic = new Dictionary<string, object>();
        eventDic.Add("道具ID", item);
        eventDic.Add("道具数量", amount);
        eventDic.Add("奖励渠道", source.ToString());
        TalkingDataGA.OnEvent("获得奖励", eventDic);
    }
    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="item"></param>
    /// <param name="amount"></param>
    /// <param name="price"></param>
    public void Buy(string item, int amount, double price)
    {
        Debug.Log("购买道具 ======> "+item+":"+amount+":"+price);
        // Reported to the SDKs only; no server entry is posted for purchases.
        GA.Buy(item, amount, price);
        TDGAItem.OnPurchase(item, amount, price);
    }
    #endregion
    #region 页面访问统计
    /// <summary>
    /// 页面访问统计脚本
    /// </summary>
    /// <param name="pageName"></param>
    public void pageBegin(string pageName)
    {
        Debug.Log("访问页面 ======> "+pageName);
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        eventDic.Add("页面名称", pageName);
        // Page visits go to the SDKs only, as ordinary events named 访问页面.
        Analytics.Event("访问页面", eventDic);
        Dictionary<string, object> talkingDataEventDic = new Dictionary<string, object>();
        talkingDataEventDic.Add("页面名称", pageName);
        TalkingDataGA.OnEvent("访问页面", talkingDataEventDic);
    }

    #endregion
    #region ping值检测
    /// <summary>
    /// 发送ping值检测
    /// </summary>
    public void SendPing()
    {
        print("strat Ping");
        // Each call starts one probe; Update schedules the next SendPing five seconds after a
        // probe finishes, so a single call keeps probing for as long as this object lives.
        ping = new Ping(IP);

        // The flag keeps repeated SendPing calls from stacking extra samplers; the first sample
        // comes 10 s after the first probe is sent.
        if (!isPerformanceStart) {
            isPerformanceStart = true;
            InvokeRepeating("Performance_DataStatisical", 10, 10);
        }
    }
    void Update()
    {
        m_FrameCount++;
        timePassed += Time.deltaTime;
        // Example: with fpsMeasuringDelta 2, 121 frames counted over 2.01 s give m_FPS ≈ 60.2; the
        // frame that crosses the limit is counted in that reading.
        if (timePassed > fpsMeasuringDelta)
        {
            m_FPS = m_FrameCount / timePassed;
            timePassed = 0.0f;
            m_FrameCount = 0;
        }

        // isDone is polled every frame, because Ping offers no completion callback.
        if (ping != null && ping.isDone)
        {
            delayTime = ping.time;
            // Releases the finished probe and clears the field before the next SendPing creates a
            // new one.
            ping.DestroyPing();
            ping = null;

            Invoke("SendPing", 5.0f);
        }
    }
    #endregion
    #region 发送自建服务器
    /// <summary>
    /// Posts the protocol as UTF-8 JSON and frees the request once it is done. The response is never
    /// read, so send failures go unnoticed.
    /// </summary>
    IEnumerator SendGameDataToLog(GameDataProtocol data)
    {
        // WWW with a body issues a POST, here of the protocol as UTF-8 JSON to plain HTTP on port
        // 7000 at IP.
        WWW w = new WWW("http://" + IP + ":7000/game/detail", Encoding.UTF8.GetBytes(JsonMapper.ToJson(data)));
        // Suspends the coroutine until the request completes or fails; the coroutine stops if this
        // GameObject is destroyed first.
        yield return w;
        w.Dispose();
    }
    #endregion
    #region  获取当前时间
    string getCurrentTime()
    {
        // Local time formatted with the device's current culture, so the text layout the server
        // receives varies between locales.
        return System.DateTime.Now.ToString();
    }
    #endregion
    #region 自建服务器协议
    /// <summary>
    /// Adds one dictionary for each logIndex from 1 to 23, in order; a method's logIndex - 1
    /// selects by position, not by the trailing number comment, so inserting or removing an entry
    /// shifts every later step.
    /// </summary>
    void initProName()
    {
        proName.Add(new Dictionary<string, string>() { { "更新结果", "UpDateResult" }, { "需要更新", "NeedUpdate" }, { "取消更新", "CancelUpdate" }, { "更新成功", "UpDateSuccess" } });//1
        // Empty entries like this keep later indexes aligned for steps that look nothing up.
        proName.Add(new Dictionary<string, string>());//2
        proName.Add(new Dictionary<string, string>() { { "加载结果", "LoadResult" }, { "通过", "LoadSuccess" }, { "失败", "LoadFailed" } });//3
        proName.Add(new Dictionary<string, string>() { { "步骤", "Step" }, { "操作事件", "EventName" }, { "下一关", "Next" }, { "退出", "Back" } });//4
        proName.Add(new Dictionary<string, string>() { { "关卡ID", "LevelID" } });//5
        proName.Add(new Dictionary<string, string>() { { "关卡ID", "LevelID" }, { "结果", "Result" } });//6
        proName.Add(new Dictionary<string, string>() { { "关卡ID", "LevelID" }, { "操作事件", "EventName" }, { "摆放方块", "PutCube" } });//7
        proName.Add(new Dictionary<string, string>() { { "关卡ID", "LevelID" }, { "操作事件", "EventName" }, { "退出", "Back" }, { "重玩", "ReStart" }, { "下一关", "Next" } });//8
        proName.Add(new Dictionary<string, string>() { { "章节ID", "StageID" }, { "操作事件", "EventName" }, { "退出", "Back" }, { "重玩", "ReStart" }, { "下一关", "Next" }, { "点击背包", "ClickBag" } });//9
        proName.Add(new Dictionary<string, string>() { { "章节ID", "StageID" } });//10
        proName.Add(new Dictionary<string, string>() { { "关卡ID", "LevelID" } });//11
        proName.Add(new Dictionary<string, string>() { { "按钮名", "ButtonName" } });//12
        proName.Add(new Dictionary<string, string>() { { "章节ID", "StageID" }, { "关卡ID", "LevelID" } });//13
        proName.Add(new Dictionary<string, string>() { { "道具ID", "ItemID" }, { "道具数量", "Amount" } });//14
        proName.Add(new Dictionary<string, string>() { { "色弱模式", "ColorAmblyopiaMode" }, { "红色弱", "Red" }, { "绿色弱", "Green" }, { "蓝色弱", "Blue" }, { "状态", "State" }, { "开启", "Open" }, { "关闭", "Close" } });//15
        proName.Add(new Dictionary<string, string>() { { "签到结果", "Result" }, { "成功", "Success" }, { "失败", "Failed" } });//16
        proName.Add(new Dictionary<string, string>() { { "挑战等级", "Level" } });//17
        proName.Add(new Dictionary<string, string>() { { "挑战等级", "Level" }, { "挑战结果", "Result" }, { "成功", "Success" }, { "失败", "Failed" } });//18
        proName.Add(new Dictionary<string, string>());//19
        proName.Add(new Dictionary<string, string>() { { "章节ID", "StageID" } });//20
        proName.Add(new Dictionary<string, string>());//21
        proName.Add(new Dictionary<string, string>());//22
        proName.Add(new Dictionary<string, string>());//23
    }
    #endregion
}
