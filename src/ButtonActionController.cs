using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu actions kept for the whole run, reached through the static Click: the choice of a
/// difficulty, which opens the stage map, and the start of a daily level. myStageData and
/// myLevelData hold the player's Stage and Level rows of each rank, read as [rank-1][i].
/// </summary>
public class ButtonActionController
{
    /// <summary>
    /// Name of the scene that plays a level.
    /// </summary>
    public const string PlayScene = "GameScene";

    public static readonly ButtonActionController Click = new ButtonActionController();

    private List<Stage>[] stageData;
    private List<Level>[] levelData;
    private Dictionary<string, Level> loadedFrom;

    public List<Stage>[] myStageData
    {
        get { Load(); return stageData; }
    }

    public List<Level>[] myLevelData
    {
        get { Load(); return levelData; }
    }

    /// <summary>
    /// Splits the rows by rank, sorted by ID so that index i is the (i+1)-th stage or level of
    /// its rank. The lists hold the very rows of PlayerData, and are made again once the player's
    /// save is loaded anew.
    /// </summary>
    private void Load()
    {
        if (loadedFrom == PlayerData.GetInstance().levelList)
        {
            return;
        }
        loadedFrom = PlayerData.GetInstance().levelList;
        StageUtils su = new StageUtils();
        LevelUtils lu = new LevelUtils();
        stageData = new[] { su.easyLoad(), su.normalLoad(), su.hardLoad() }.Select(l => l.OrderBy(s => s.ID).ToList()).ToArray();
        levelData = new[] { lu.easyLoad(), lu.normalLoad(), lu.hardLoad() }.Select(l => l.OrderBy(s => s.ID).ToList()).ToArray();
    }

    public void SelectEasyMap(int mode, bool loaded)
    {
        SelectMap(1, mode, loaded);
    }

    public void SelectNormalMap(int mode, bool loaded)
    {
        SelectMap(2, mode, loaded);
    }

    public void SelectHardMap(int mode, bool loaded)
    {
        SelectMap(3, mode, loaded);
    }

    /// <summary>
    /// Makes the rank's furthest open stage the current one and fetches its level records
    /// (request 31) into DataLoader.lrsp. From the home screen (loaded false) the map opens on
    /// that stage's level list once they arrive; OpenTips (loaded true) opens the map itself at
    /// once, on the first level of the stage it has just unlocked. A rank with no open stage
    /// (MaxStageID 0) stays shut.
    /// </summary>
    private void SelectMap(int rank, int mode, bool loaded)
    {
        PLayerInfo info = PLayerInfo.GetInstance();
        int sid = info.MaxStageID[rank - 1];
        if (sid == 0)
        {
            info.InitDisappearTips("该难度尚未开启", info.Panel.transform);
            return;
        }
        PLayerInfo.MODE = (byte)mode;
        info.CurrentGameRank = rank;
        info.currentStageID = sid;
        DataLoader.isShowEnhance = loaded;
        LevelRequestPacket packet = new LevelRequestPacket();
        packet.data = new LevelRequestPacket.Data(sid.ToString(), rank.ToString());
        info.ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(LevelRequestPacket.id, packet, true, delegate(BaseServerPacket p)
        {
            info.CloseLoadingPanel();
            DataLoader.lrsp = p as LevelResponsePacket;
            if (!loaded)
            {
                SceneManager.LoadScene("MapScene");
            }
        }, delegate(int errorID)
        {
            info.CloseLoadingPanel();
        });
    }

    /// <summary>
    /// Starts the daily level: MFGameController and DailyWinUI find it through currentLevelID in
    /// MODE 2.
    /// </summary>
    public void DailyScence(DailyTemplateData dTemp)
    {
        PLayerInfo.MODE = 2;
        PLayerInfo.GetInstance().currentLevelID = dTemp.ID;
        PLayerInfo.GetInstance().currentDailyID = dTemp.ID;
        SceneManager.LoadScene(PlayScene);
    }
}
