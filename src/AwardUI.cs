/*
 * Shows one reward entry: the reward ID's category picks which template table supplies the name
 * and icon, and the count is shown beside it. Pressing on the entry opens a tooltip built from the
 * stored name, and releasing destroys it. AwardInit must run before a press, or the tooltip gets
 * whatever wname already holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardUI : MonoBehaviour {

    public Image icon;
    public Text num;
    public string wname;
    public GameObject tips;

    public void AwardInit(int awardID,int count)
    {
        // Integer division by 1000000 takes the category from the top digits, e.g. 2000005 /
        // 1000000 = 2, which selects the case whose constant equals 2. An ID in no listed category
        // leaves the icon, text and name unchanged.
        switch((awardID/1000000))
        {
            case ItemConstant.ItemMoneny:
                CurrencyTemplateData ct = LocalStaticData.CurrencyTemplateDataArray[awardID];
                icon.sprite = Resources.Load("Textrues/UI/自然/Icon/" + ct.Icon, typeof(Sprite)) as Sprite;
                num.text = "* " + count.ToString();
                wname = ct.CurrencyName;
                break;
            case ItemConstant.HighPromptKeyword:
                PromptTemplateData pt = LocalStaticData.PromptTemplateDataArray[awardID];
                icon.sprite = Resources.Load("Textrues/UI/自然/Icon/" + pt.Icon, typeof(Sprite)) as Sprite;
                num.text = "* " + count.ToString();
                wname = pt.PromptName;
                break;
            case ItemConstant.DropItemKeyword:
                PromptTemplateData dt = LocalStaticData.PromptTemplateDataArray[awardID];
                // Unlike the other two cases, the icon file here is named by the reward ID itself
                // rather than by a template field.
                icon.sprite = Resources.Load("Textrues/UI/自然/Icon/" + awardID, typeof(Sprite)) as Sprite;
                num.text = "* " + count.ToString();
                wname = dt.PromptName;
                break;
        }
        // Switching the parent off and back on reruns the parent hierarchy's disable and enable
        // handlers after the new content is set.
        transform.parent.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(true);
    }
    public void OnMouseDown()
    {
        // The returned object is kept so that OnMouseUp can destroy the same tooltip.
        tips=PLayerInfo.GetInstance().InitWupinTips(wname, this.transform);
    }
    public void OnMouseUp()
    {
        Destroy(tips);
    }

}
