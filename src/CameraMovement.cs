using UnityEngine;

/// <summary>
/// The map scene's camera object, reached through the static mcamera; it holds the level popup.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public static CameraMovement mcamera;
    public GameObject PopUp;        //关卡弹窗 (PopupUI)

    void Awake()
    {
        mcamera = this;
    }

    /// <summary>
    /// Opens the popup for the level; PopupUI fills it in OnEnable from DataLoader's current
    /// level, so an open popup is shown again to refill it.
    /// </summary>
    public void PopUpShow(Level level)
    {
        PLayerInfo.GetInstance().currentLevelID = level.ID;
        PopUp.SetActive(false);
        PopUp.SetActive(true);
    }
}
