/*
 * Fills one drop-item slot from a Prompt. It keeps the Prompt and shows its template name, an icon
 * named by the ID, and the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DItemUI : MonoBehaviour {

    public Prompt Item;
    public Image icon;
    public Text Name;
    public Text Number;

    public void InitItem(Prompt mpt)
    {
        Item = mpt;
        PromptTemplateData ptd = LocalStaticData.PromptTemplateDataArray[mpt.ID];
        // Turned on explicitly so the image shows even if this slot's icon was disabled before.
        icon.enabled = true;
        icon.sprite = Resources.Load("Textrues/UI/自然/Icon/" + mpt.ID.ToString(), typeof(Sprite)) as Sprite;
        Name.text = ptd.PromptName;
        Number.text = mpt.Num.ToString();
    }

}
