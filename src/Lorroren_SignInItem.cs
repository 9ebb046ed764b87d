/*
 * Shows one sign-in day: a child named Status shown when claimed, and, with the two-argument Init,
 * a reward icon at its sprite's native size with a visible count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lorroren_SignInItem : MonoBehaviour
{

    public bool Status = false;

    public GameObject Icon;
    public Text ItemNum;

    public void Init()
    {
        transform.Find("Status").gameObject.SetActive(Status);
    }

    public void Init(Sprite iconSprite, int num)
    {
        transform.Find("Status").gameObject.SetActive(Status);
        Icon.GetComponent<Image>().sprite = iconSprite;
        Icon.GetComponent<Image>().SetNativeSize();
        ItemNum.text = num + string.Empty;
        ItemNum.gameObject.SetActive(true);
    }
}
