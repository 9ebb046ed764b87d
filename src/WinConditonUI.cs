/*
 * Shows one win condition as "count/target" with an icon, and tracks progress toward it. Init
 * takes a pair of strings: condi[0] is the type, which also picks the icon, and condi[1] is the
 * target. SetNum then adds amounts reported for that type until the target is met.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinConditonUI : MonoBehaviour
{
    public Text numText;
    public Image icon;
    public GameObject yes;
    int num;
    int count = 0;
    int type;

    public bool isOK;
    public void Init(string[] condi)
    {
        isOK = false;
        num = int.Parse(condi[1]);
        type = int.Parse(condi[0]);
        numText.text = " 0/" + condi[1];
        icon.sprite = Resources.Load("Textrues/UI/自然/Icon/Cube" + condi[0], typeof(Sprite)) as Sprite;
    }

    public void SetNum(int mtype,int mnum)
    {
        // Once isOK is true, later calls change nothing, so the row stays marked done.
        if (!isOK)
        {
            if (mtype == type)
            {
                count = count + mnum;
                // Example: target 5, count 3, SetNum(type, 4) gives 7, so the text is clamped to "
                // 5/5" and the tick shows.
                if (count >= num)
                {
                    isOK = true;
                    numText.text = " " + num.ToString() + "/" + num.ToString();
                    yes.SetActive(isOK);
                }
                else
                {
                    isOK = false;
                    numText.text = " " + count.ToString() + "/" + num.ToString();
                    yes.SetActive(isOK);
                }
            }
        }
    }

}
