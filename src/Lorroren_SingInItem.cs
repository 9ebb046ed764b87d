/*
 * A simpler sign-in day view that shows the child named Status according to the Status flag and
 * can swap the icon's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lorroren_SingInItem : MonoBehaviour
{
    public bool Status = false;
    
    public GameObject Icon;

    public void Init()
    {
        transform.Find("Status").gameObject.SetActive(Status);
    }

    public void Init(Sprite iconSprite)
    {
        transform.Find("Status").gameObject.SetActive(Status);
        Icon.GetComponent<Image>().sprite = iconSprite;
    }
}
