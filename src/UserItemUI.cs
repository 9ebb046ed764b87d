/*
 * Fills one item slot from an item ID; Use only shows a popup tip.
 */
using UnityEngine;
using UnityEngine.UI;


public class UserItemUI : MonoBehaviour
{
    public Prompt pro;

    public Image icon;
   
    public bool mlock;

    public Text Name;
    public Text num;


    /// <summary>
    /// ID 0 leaves the slot empty with mlock false. Any other ID takes its count from dropitemList
    /// by the ID string, and its name and icon from the template by ID.
    /// </summary>
    public void InitItem(int proID)
    {
        if (proID != 0)
        {
            mlock = true;
            pro = PlayerData.GetInstance().dropitemList[proID.ToString()];
            PromptTemplateData data = LocalStaticData.PromptTemplateDataArray[proID];
            icon.sprite = Resources.Load("Textrues/UI/自然/Icon/" + data.ID.ToString(), typeof(Sprite)) as Sprite;
            Name.text = data.PromptName;
            num.text = pro.Num.ToString();
        }
        else
        {
            mlock = false;
        }
    }

    public void Use()
    {
        PLayerInfo.GetInstance().InitDisappearTips("敬请期待", CameraMovement.mcamera.PopUp.transform, 0);
    }
}
