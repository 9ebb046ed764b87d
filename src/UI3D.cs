/*
 * Toggles the child fangzhi_baise when it exists; otherwise does nothing.
 */
using UnityEngine;

public class UI3D : MonoBehaviour {

	public void ShowEffect(bool show)
    {
        if(transform.Find("fangzhi_baise")!=null)
            transform.Find("fangzhi_baise").gameObject.SetActive(show);
    }
}
