using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using RenriRen.CyanLevelEditor;

/// <summary>
/// The play scene's controller: the level's template, its state and the same-colour rule. Until a
/// play scene sets it, controller is a bare instance, so ShowPlayInfo works from the menus.
/// </summary>
public class MFGameController : MonoBehaviour
{
    public static MFGameController controller = new MFGameController();

    /// <summary>
    /// PublicDefineType.GameState as an int; play waits paused until the countdown sets 0.
    /// </summary>
    public int GameState = (int)PublicDefineType.GameState.PAUSE;
    public LevelTemplateData currentLevelTemp;
    public DailyTemplateData currentDailyTemp;
    public int link;
    public int cubeIndex;
    public CyanLevelEditor editorTarget;
    public List<GameObject> PropList = new List<GameObject>();
    public GameObject colliderObj;  //引导时挡住屏幕的按钮
    public GameObject Boxcollider;
    public PauseUI pause;

    void Awake()
    {
        controller = this;
        PLayerInfo info = PLayerInfo.GetInstance();
        info.Score = 0;
        string useItem;
        if (PLayerInfo.MODE == 2)
        {
            currentDailyTemp = LocalStaticData.DailyTemplateDataArray[info.currentLevelID];
            link = currentDailyTemp.Link;
            useItem = currentDailyTemp.UseItem;
        }
        else
        {
            currentLevelTemp = LocalStaticData.LevelTemplateDataArray[info.currentLevelID];
            link = currentLevelTemp.Link;
            useItem = currentLevelTemp.UseItem;
        }
        // The level's items (UseItem "id:id", 0 for an empty slot) are the ones taken into play.
        info.Fightitems = new List<int>();
        foreach (string id in (useItem ?? "").Split(':'))
        {
            int iid;
            if (int.TryParse(id, out iid) && iid != 0) info.Fightitems.Add(iid);
        }
        ShowPlayInfo(false);
    }

    /// <summary>
    /// Loads the level one frame in, once CubeSpawner has made its grid.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        string path = PLayerInfo.MODE == 2 ? currentDailyTemp.JsonPath + currentDailyTemp.JsonName : currentLevelTemp.JsonPath + currentLevelTemp.JsonName;
        TextAsset file = (TextAsset)Resources.Load(path, typeof(TextAsset));
        editorTarget.LoadFromJsonNew(file.text);
    }

    /// <summary>
    /// Hides the player's bar (currencies, bag, settings, daily button) for play, or shows it
    /// again brought up to date.
    /// </summary>
    public void ShowPlayInfo(bool show)
    {
        PLayerInfo.GetInstance().Panel.SetActive(show);
        if (show) PLayerInfo.GetInstance().freshen();
    }

    /// <summary>
    /// The groups that the placed cube joins: one cube of each touching group of its colour (and
    /// clamps, which join any colour), then the placed cube last. Groups already vanishing are
    /// left alone.
    /// </summary>
    public List<CubeObj> RuleChecker(GameObject placed)
    {
        CubeObj cube = placed.GetComponent<CubeObj>();
        List<CubeObj> touching = new List<CubeObj>();
        touching.AddRange(cube.GetLeft());
        touching.AddRange(cube.GetRight());
        touching.AddRange(cube.GetTop());
        touching.AddRange(cube.GetButtom());
        touching.AddRange(cube.GetForward());
        touching.AddRange(cube.GetBack());
        List<CubeObj> result = new List<CubeObj>();
        List<Transform> groups = new List<Transform>();
        foreach (CubeObj c in touching)
        {
            if (c == null || c == cube || c.transform.parent == null) continue;
            CubeParent group = c.transform.parent.GetComponent<CubeParent>();
            // GetLeft..GetButtom mark a found group so that its other cubes are not found twice.
            group.isSelect = false;
            if (groups.Contains(group.transform) || group.isCanDestroy) continue;
            groups.Add(group.transform);
            result.Add(c);
        }
        result.Add(cube);
        return result;
    }

    /// <summary>
    /// Links every frozen prop to the groups beside it, so that their clears thaw it.
    /// </summary>
    public void GetProps()
    {
        foreach (GameObject prop in PropList)
        {
            if (prop != null) prop.GetComponent<Frozen>().GetProps();
        }
        foreach (GameObject color in CubeSpawner.spawn.CubeList)
        {
            foreach (CubeObj cube in color.GetComponentsInChildren<CubeObj>())
            {
                cube.GetProp();
            }
        }
    }

    /// <summary>
    /// Starts a level: request 20, the level's energy, then the play scene.
    /// </summary>
    public static void StartGame(int levelID)
    {
        PLayerInfo info = PLayerInfo.GetInstance();
        Player player = PlayerData.GetInstance().player;
        LevelTemplateData level = LocalStaticData.LevelTemplateDataArray[levelID];
        if (player.Energy < level.Energy)
        {
            info.InitDisappearTips("体力不足", info.Panel.transform);
            return;
        }
        StartGameRequestPacket packet = new StartGameRequestPacket();
        packet.data = new StartGameRequestPacket.Data(levelID.ToString());
        info.ShowLoadingPanel();
        BaseController.GetInstance().GetSocketConnection(StartGameRequestPacket.id, packet, true, delegate (BaseServerPacket rev)
        {
            info.CloseLoadingPanel();
            player.Energy -= level.Energy;
            // A full bar's refill clock starts now.
            if (info.energyTime == 0) info.energyTime = 600000;
            DBController.GetInstance().SavePlayerData(player);
            PLayerInfo.MODE = 1;
            info.currentLevelID = levelID;
            info.currentStageID = level.StageID;
            SceneManager.LoadScene(ButtonActionController.PlayScene);
        }, delegate (int errorID)
        {
            info.CloseLoadingPanel();
        });
    }

    public void Pause()
    {
        if (GameState != (int)PublicDefineType.GameState.DOING) return;
        GameState = (int)PublicDefineType.GameState.PAUSE;
        pause.pauseUI.SetActive(true);
    }

    /// <summary>
    /// Play goes on after the countdown.
    /// </summary>
    public void Resume()
    {
        pause.pauseUI.SetActive(false);
        pause.countdownUI.SetActive(true);
    }

    public void Restart()
    {
        if (PLayerInfo.MODE == 2)
        {
            ButtonActionController.Click.DailyScence(currentDailyTemp);
        }
        else
        {
            StartGame(currentLevelTemp.ID);
        }
    }

    /// <summary>
    /// Back to the stage map with the levels' records fetched anew, or home from the daily level.
    /// </summary>
    public void Back()
    {
        ShowPlayInfo(true);
        MusicController.Music.BG_menu();
        if (PLayerInfo.MODE == 2)
        {
            PLayerInfo.MODE = 1;
            SceneManager.LoadScene("HomeScene");
            return;
        }
        switch (PLayerInfo.GetInstance().CurrentGameRank)
        {
            case 1: ButtonActionController.Click.SelectEasyMap(1, false); break;
            case 2: ButtonActionController.Click.SelectNormalMap(1, false); break;
            default: ButtonActionController.Click.SelectHardMap(1, false); break;
        }
    }
}
