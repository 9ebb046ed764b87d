using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new player's tutorial, kept across scenes. step is the server's isEndGuide: 0 a new
/// player, 1-3 the first level (play, the dealt colour, the time bar), 4-8 the second (spin
/// and zoom), 9-10 level 12100015; request 40 records each finished part.
/// </summary>
public class HelpInfo : MonoBehaviour
{
    public static HelpInfo help;
    public int step;
    public GameObject Panel;        //新手引导开始的面板
    public GameObject Mask;         //每一步的遮罩(带说明文字)
    public GameObject MaskObj;
    public GameObject Success;      //旋转/缩放练习完成
    public bool isxDown, isyDown, iszDown;
    public string[] Tips = {"", "点击开始游戏", "这是下一个要放的方块颜色,点击方块的一面放上去",
        "在时间进度条清空前消除所有方块才能过关", "下面学习旋转和缩放", "左右滑动旋转魔方",
        "上下滑动旋转魔方", "双指缩放魔方", "", "使用道具夹子可以连接任何颜色的方块", ""};

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        help = this;
    }

    public void Next(int nextStep, Transform parent)
    {
        Next(nextStep, null, parent, null);
    }

    /// <summary>
    /// Shows step nextStep's tip under parent and pauses play for it (GameState 6); target is the
    /// step's hint, shown, and collider the screen-wide button that goes on, put on top.
    /// </summary>
    public void Next(int nextStep, GameObject target, Transform parent, GameObject collider)
    {
        step = nextStep;
        Panel.SetActive(false);
        Success.SetActive(false);
        if (MaskObj != null) Destroy(MaskObj);
        MaskObj = Instantiate(Mask);
        MaskObj.transform.SetParent(parent, false);
        MaskObj.SetActive(true);
        MaskObj.GetComponentInChildren<Text>().text = nextStep < Tips.Length ? Tips[nextStep] : "";
        if (target != null) target.SetActive(true);
        if (collider != null) collider.transform.SetAsLastSibling();
        MFGameController.controller.GameState = (int)PublicDefineType.GameState.HELP;
    }

    /// <summary>
    /// Ends a part: the tip goes, and at the end of a tutorial level (won) its win screen follows.
    /// </summary>
    public void Finish(int doneStep, bool won)
    {
        step = doneStep;
        if (MaskObj != null) Destroy(MaskObj);
        Success.SetActive(false);
        if (won) Timer.timer.Win();
    }
}
