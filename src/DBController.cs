/*
 * Sets up the local SQLite save at start-up. If the database file already exists in persistent
 * storage, it loads the player's row. Otherwise it copies the bundled database asset there and
 * inserts a new player row. Either way it then fills the LocalStaticData template dictionaries,
 * keyed by ID, from the same database. The player row is keyed by the Umeng device_id when Umeng
 * returns device info, and by SystemInfo.deviceUniqueIdentifier otherwise, so creation and lookup
 * follow one rule. The Save methods write changed rows back by primary key through
 * DesignTableLoader.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class DBController : MonoBehaviour {
    public Text ttt;
    /// <summary>
    /// Static guard so the asset bytes are copied to disk at most once per process, even if several
    /// instances call InitLocalDesignTable.
    /// </summary>
    public static bool bDBDataInit = false;
    public TextAsset DatabaseFile;
    static DBController dbcontroller;

    /// <summary>
    /// Returns one shared instance, created on the first call; StageObj uses it to save levels.
    /// </summary>
    public static DBController GetInstance()
    {
        if (null == dbcontroller)
        {
            dbcontroller = new DBController();
        }
        return dbcontroller;
    }
    void Start () {
        // Checks the same path that DesignTableLoader.Init writes to: GameData plus .db under
        // persistentDataPath.
        if (File.Exists( Application.persistentDataPath+"/GameData.db"))
        {
            InitLocalPlayerData();
        }
        else
        {
            // Must run before InitNewPlayerData, because that method's first GetInstance opens the
            // connection, and the file has to be on disk by then for the Insert.
            InitLocalDesignTable(DatabaseFile); //初始化数据库 只初始化 数据表 不会初始化数据 
            InitNewPlayerData();//初始化玩家数据
        }
        LoadStaticData();
	}
    //初始化数据库 数据表
    public  void InitLocalDesignTable(TextAsset DatabaseFile)
    {
        if (bDBDataInit)
        {
            return;
        }
        DesignTableLoader.Init("GameData", DatabaseFile.bytes, string.Empty);
        bDBDataInit = true;
    }
    public void LoadStaticData()
    {
        List<StageTemplateData> mStageTemplateDataList = DesignTableLoader.GetInstance()
            .Select<StageTemplateData>();//关卡表
        // ToDictionary throws ArgumentException if two rows share an ID; the same holds for the
        // four tables below.
        LocalStaticData.StageTemplateDataArray = mStageTemplateDataList.ToDictionary(s => s.ID);

        List<LevelTemplateData> mLevelTemplateDataList = DesignTableLoader.GetInstance()
            .Select<LevelTemplateData>();//小关
        LocalStaticData.LevelTemplateDataArray = mLevelTemplateDataList.ToDictionary(l => l.ID);

        List<DailyTemplateData> mDailyTemplateDataList = DesignTableLoader.GetInstance()
            .Select<DailyTemplateData>();
        LocalStaticData.DailyTemplateDataArray = mDailyTemplateDataList.ToDictionary(d => d.ID);

        List<PromptTemplateData> mPromptTemplateDataList = DesignTableLoader.GetInstance().Select<PromptTemplateData>();
        LocalStaticData.PromptTemplateDataArray = mPromptTemplateDataList.ToDictionary(p => p.ID);

        List<CurrencyTemplateData> mCurrencyTemplateDataList = DesignTableLoader.GetInstance().Select<CurrencyTemplateData>();
        LocalStaticData.CurrencyTemplateDataArray = mCurrencyTemplateDataList.ToDictionary(c => c.ID);
    }
    /// <summary>
    /// 初始化数据库 数据
    /// </summary>
    public void InitNewPlayerData()
    {

        Player mPlayer = new Player();
        // Uses the same id rule as InitLocalPlayerData, so the row inserted here is found on later
        // launches.
        if (Umeng.Analytics.GetDeviceInfo()==null)
        {
            mPlayer.ID = SystemInfo.deviceUniqueIdentifier;
        }
        else
        {
            mPlayer.ID = LitJson.JsonMapper.ToObject(Umeng.Analytics.GetDeviceInfo())["device_id"].ToString();
        }
        // Starting values; Stars and MaxStageID are stored as comma-separated strings.
        mPlayer.Energy = 6;
        mPlayer.Gold = 0;
        mPlayer.Diamond = 0;
        mPlayer.HelpStep = 0;
        mPlayer.Stars = "0,0,0";
        mPlayer.MaxStageID = "11100001,0,0";
        mPlayer.FullTime = 0;
        DesignTableLoader.GetInstance().Insert(mPlayer);

       
        //创建PlayerData
        PlayerData.GetSingle(mPlayer);
    }

    public void InitLocalPlayerData()
    {
        Player mPlayer = null;
        if (Umeng.Analytics.GetDeviceInfo()!=null)
        {
            mPlayer = DesignTableLoader.GetInstance().GetById<Player>(LitJson.JsonMapper.ToObject(Umeng.Analytics.GetDeviceInfo())["device_id"].ToString());
        }
        else
        {
            mPlayer = DesignTableLoader.GetInstance().GetById<Player>(SystemInfo.deviceUniqueIdentifier);
        }
        PlayerData.GetSingle(mPlayer);
    }
    public  void SavePlayerData(Player nplayer)
    {
        // Update matches on the primary key, so the row must already exist; it returns the number
        // of rows changed.
        DesignTableLoader.GetInstance().Alter(nplayer);
    }
    public  void SaveStageData(Stage nstage)
    {
        DesignTableLoader.GetInstance().Alter(nstage);
    }
    public  void SaveLevelData(Level nlevel)
    {
        DesignTableLoader.GetInstance().Alter(nlevel);
    }
    public void SavePromptData(Prompt nprompt)
    {
        DesignTableLoader.GetInstance().Alter(nprompt);
    }
}
