/*
 * Shows a tip text and, on close, acts on the stored index: 1 quits the application, 2 hides the
 * bag after ShowPrompt and loads HomeScene, and any other value just destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TipsUI : MonoBehaviour {

    public int index;
    public GameObject boxCollorder;
    public Text tips;
    public void SetTeps(string s,int mindex=0)
    {
        index = mindex;
        tips.text = s;
    }

    public void Close()
    {
        if (index == 1)
        {
            Application.Quit();
        }
        else if(index==2)
        {
            PLayerInfo.GetInstance().Bag.GetComponent<BagUI>().ShowPrompt();
            PLayerInfo.GetInstance().Bag.SetActive(false);
            SceneManager.LoadScene("HomeScene");
        }
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
