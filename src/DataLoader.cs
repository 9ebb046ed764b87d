/*
 * Builds the stage-select map from ButtonActionController.Click.myStageData for the player's
 * current rank. For each stage entry it makes one StageObj and one LevelStageObj button, so both
 * lists share indices. It then selects the stage matching PLayerInfo's current stage ID. In MODE 1
 * it either opens the current level directly or hands over to that stage's own level listing.
 * insLevel adds level buttons on demand and ClearCurrent removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataLoader : MonoBehaviour
{
    public Transform helpParent;
    public static DataLoader Data = null;
    /// <summary>
    /// GetStageLevelToShowPop opens the level popup only while this is 0.
    /// </summary>
    public static int showWindows;
    public GameObject stage_prefab;  //星球预制体
    public Transform stage_prefabParent; //星球parent面板

    public GameObject level_stage_prefab;
    public Transform level_stage_prefabParent;

    public GameObject level_level_prefab;
    public Transform level_level_prefabParent;

    public GameObject Stage_GameObject;
    public GameObject Level_GameObject;

    public List<StageObj> StageObjList;      //预制体的脚本数组
    public StageObj currentStage;

    public List<LevelStageObj> LStagelist;      //预制体的脚本数组
    public LevelStageObj currentLStage;
    public List<LevelObj> LevelObjList;      //预制体的脚本数组
    public LevelObj currentLevel;
    private GameObject tmp;
    public static LevelResponsePacket lrsp;
    private RectTransform rectTran;
    /// <summary>
    /// 判断界面是否改变
    /// </summary>
    public bool isChange = true;

    public static bool isShowEnhance = false;           //是否显示加强界面标示符

    // Use this for initialization
    void Awake()
    {
        Data = this;
        PLayerInfo.GetInstance().Panel.SetActive(true);
    }
    void Start()
    {
        //初始化时间流动状态
        Time.timeScale = 1;
        rectTran=level_level_prefabParent.GetComponent<RectTransform>();
        StartCoroutine(MapButtonDrawer());
    }
    /// <summary>
    /// 通过逻辑星球获取得逻辑关卡，然后显示逻辑关卡，隐藏其他。
    /// </summary>
    /// <param name="s"></param>
    public void GetLevelByStage(Stage s)
    {
        Stage_GameObject.SetActive(false);
        Level_GameObject.SetActive(true);
    }
    /// <summary>
    /// 清空当前地图上的所有按钮
    /// </summary>
    public void ClearCurrent()
    {
        // Destroy only takes effect at the end of the frame, so childCount stays fixed during the
        // loop and every child is reached.
        for (int i = 0; i < level_level_prefabParent.childCount; i++)
        {
            Destroy(level_level_prefabParent.GetChild(i).gameObject);
        }
        // The predicate always returns true, so every entry is removed and the list is left empty
        // but usable.
        LevelObjList.RemoveAll((LevelObj item) =>
        {
            return true;
        });
    }
    /// <summary>
    /// 实例化地图（星球）上的按钮
    /// </summary>
    IEnumerator MapButtonDrawer()  
    {
        // CurrentGameRank is 1-based, so rank 1 reads myStageData[0]; each entry adds one planet
        // button and one level-stage button in the same order.
        for (int i = 0; i < ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank - 1].Count; i++)
        {
            insStage(i, stage_prefab, stage_prefabParent);
            insLevelStage(i, level_stage_prefab, level_stage_prefabParent);
        }
        //通过已经解锁得关卡的index获取对应的StageObj
        int stageindex = PLayerInfo.GetInstance().currentStageID % 10 == 0?9:PLayerInfo.GetInstance().currentStageID % 10-1;
        currentStage = StageObjList[stageindex];
        currentLStage = LStagelist[stageindex];
        //将选中图片显示出来
        LStagelist[stageindex].transform.Find("weixuanzhong/jian").gameObject.SetActive(true);  
        if (PLayerInfo.MODE == 1)
        {
            // A level ID of 0 or a cleared isShowEnhance falls through to the stage view, where
            // currentStage.GetLevel takes over.
            if (PLayerInfo.GetInstance().currentLevelID != 0 && isShowEnhance)
            {
                Stage_GameObject.SetActive(false);
                Level_GameObject.SetActive(true);
                currentLStage.GetStageLevel(PLayerInfo.GetInstance().currentLevelID);
                yield return new WaitForSeconds(0);
            }
            else
            {
                currentStage.GetLevel();
            }
        }


    }
    /// <summary>
    /// 在通过数据配置逻辑关卡的时候，在传入逻辑关卡物体的脚本，操作所以关卡中的按钮开关
    /// </summary>
    /// <param name="levelindex"></param>
    public void GetStageLevelToShowPop(int levelindex)
    {
        // A levelindex outside LevelObjList throws; the chosen level is kept as current even when
        // the popup is suppressed.
        currentLevel = LevelObjList[levelindex];
        if (showWindows == 0)
        {
            currentLevel.ShowPapop();
        }
    }
    /// <summary>
    /// 获得一个Vector3类型的坐标
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    private Vector3 StringToVector3(string s)
    {
        Vector3 pos = Vector3.zero;
        // Reads "x,y" into a vector with z left at 0, so "1.5,2" gives (1.5, 2, 0); fewer than two
        // parts throws and extra parts are ignored.
        string[] pos_s = s.Split(',');
        pos = new Vector3(float.Parse(pos_s[0]), float.Parse(pos_s[1]));
        return pos;
    }

    /// <summary>
    /// 实例化星球预制
    /// </summary>
    /// <param name="index"></param>
    /// <param name="son"></param>
    /// <param name="parent"></param>
    private void insStage(int index, GameObject son, Transform parent)
    {
        tmp = Instantiate(son);
        tmp.transform.position = Vector3.zero;
        // With worldPositionStays false, the zero position set above becomes the local position,
        // so the button starts at the parent's origin.
        tmp.transform.SetParent(parent, false);
        StageObjList.Add(tmp.GetComponent<StageObj>());
        //这里修修改数据格式，Rank用来判断数据源
        tmp.GetComponent<StageObj>().Init(ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank - 1][index]);
    }

    private void insLevelStage(int index, GameObject son, Transform parent)
    {
        tmp = Instantiate(son);
        tmp.transform.position = Vector3.zero;
        tmp.transform.SetParent(parent, false);
        LStagelist.Add(tmp.GetComponent<LevelStageObj>());
        tmp.GetComponent<LevelStageObj>().Init(ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank - 1][index]);
    }


    public void insLevel(int index,int rank)
    {
        tmp = Instantiate(level_level_prefab);
        tmp.transform.position = Vector3.zero;
        tmp.transform.SetParent(level_level_prefabParent, false);
        // Unlike the stage helpers, the rank comes from the caller, and rank 1 reads
        // myLevelData[0].
        tmp.GetComponent<LevelObj>().Init(ButtonActionController.Click.myLevelData[rank - 1][index]);
    }

    public void ToBack()
    {
        SoundController.Sound.Click();
        // MODE 1 is the value MapButtonDrawer checks before opening a stage or level view.
        PLayerInfo.MODE = 1;
    }
}
