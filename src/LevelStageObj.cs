using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stage card of the level view; its child "weixuanzhong/jian" marks the current stage.
/// </summary>
public class LevelStageObj : MonoBehaviour
{
    public Stage stage;

    public void Init(Stage s)
    {
        stage = s;
        // Same sprites as StageObj: locked or open, chosen by the stage ID's last digit.
        GetComponent<Image>().sprite = s.Open == 0 ? Resources.Load("Textrues/UI/自然/weikaiqi" + s.ID % 10, typeof(Sprite)) as Sprite :
            Resources.Load("Textrues/UI/自然/xingqiu" + s.ID % 10, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Opens the popup of a level of this stage; its button is the level's slot among the
    /// stage's ten, so 12100011 and 12100001 take slot 0 and 12100020 slot 9.
    /// </summary>
    public void GetStageLevel(int levelId)
    {
        DataLoader.Data.GetStageLevelToShowPop((levelId % 10000 - 1) % 10);
    }
}
