/*
 * Keeps an in-memory copy of the player's save in one static instance. GetSingle(Player) attaches
 * the player row and loads every Stage, Level and Prompt row into dictionaries keyed by the string
 * form of the ID. GetSingle(string) replaces the instance with one read from JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerData
{
    static PlayerData playerdata = null;
    public Player player;
    public Dictionary<string, Stage> stageList = new Dictionary<string, Stage>();
    public Dictionary<string, Level> levelList = new Dictionary<string, Level>();
    public Dictionary<string, Prompt> promptList = new Dictionary<string, Prompt>();

    public Dictionary<string, Prompt> dropitemList = new Dictionary<string, Prompt>();

    public static PlayerData GetInstance()
    {
        if (playerdata == null)
        {
            playerdata = new PlayerData();
            
        }
        
        return playerdata;
    }
    public static void GetSingle(string str)
    {
        playerdata = LitJson.JsonMapper.ToObject<PlayerData>(str);
    }

    public static void GetSingle(Player mPlayer)
    {
        GetInstance();
        playerdata.player = mPlayer;
        List<Stage> mStageList = DesignTableLoader.GetInstance().Select<Stage>();//关卡表
        // A duplicate ID makes ToDictionary throw.
        playerdata.stageList = mStageList.ToDictionary(s => s.ID.ToString());

        List<Level> mLevelList = DesignTableLoader.GetInstance().Select<Level>();//小关
        playerdata.levelList = mLevelList.ToDictionary(l => l.ID.ToString());

        // Integer division keeps only the digits above the lowest six; for example, 12000005 /
        // 1000000 is 12. Prompts matching HighPromptKeyword go here, and all others go to
        // dropitemList.
        List<Prompt> mPromptList = DesignTableLoader.GetInstance().Select<Prompt>().Where(f => f.ID / 1000000 == ItemConstant.HighPromptKeyword).ToList();//道具
        playerdata.promptList = mPromptList.ToDictionary(p => p.ID.ToString());

        List<Prompt> dropitemList = DesignTableLoader.GetInstance().Select<Prompt>().Where(f => f.ID / 1000000 != ItemConstant.HighPromptKeyword).ToList();//道具
        playerdata.dropitemList = dropitemList.ToDictionary(s => s.ID.ToString());
    }
}
