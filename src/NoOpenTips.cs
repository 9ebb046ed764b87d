/*
 * Prompt for a locked item. Goto opens the go-to panel set up for proID, and Close hides both
 * panels.
 */
using UnityEngine;

public class NoOpenTips : MonoBehaviour {

    public GameObject gototips;

    /// <summary>
    /// Passed to InitGotoLevel, so it must be set before Goto is called.
    /// </summary>
    public int proID;
	// Use this for initialization
	void Start () {
	
	}
	public void Goto()
    {
        gototips.SetActive(true);
        gototips.GetComponent<PromptTipsUI>().InitGotoLevel(proID);
    }
    public void Close()
    {
        gototips.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
