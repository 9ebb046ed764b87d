/*
 * Sets the pause panel's texts once, when it starts. Mode 1 shows the current level's name with an
 * empty tip, and any other mode shows fixed challenge texts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour {

	public GameObject pauseUI;
	public GameObject countdownUI;
	public Text LevelName;
	public Text Tips;
	// Use this for initialization
	void Start () {
	
		if (PLayerInfo.MODE == 1)
		{
			LevelName.text = MFGameController.controller.currentLevelTemp.LevelName;
			Tips.text = string.Empty;
		}
		else
		{
			Tips.text = "完成挑战将获得丰厚奖励、离开将失去奖励";
			LevelName.text = "每日挑战";
		}


	}

}
