/*
 * Displays one level entry with its name and icon, and jumps to that level. Init must run before
 * GotoLevel because it loads the template that GotoLevel reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ProductionUI : MonoBehaviour
{
	public int levelID;
	public Text levelName;
	public Image icon;

	LevelTemplateData ltemp;
	public int itemid;

	public void Init(int lid)
	{
		levelID = lid;
		ltemp = LocalStaticData.LevelTemplateDataArray [lid];
		levelName.text = ltemp.LevelName;
		itemid = ltemp.ID;
		Debug.Log("Textrues / UI / 自然 / Production /" + (ltemp.ID % 10 + 1));
		// The icon file is the last digit of the ID plus one. For example, ID 1234 loads
		// ".../Production/5".
		icon.sprite = Resources.Load("Textrues/UI/自然/Production/" + (ltemp.ID % 10 + 1).ToString(), typeof(Sprite)) as Sprite;
	}

	public void GotoLevel()
	{
		DataLoader.showWindows = 0;
		DataLoader.isShowEnhance = true;
		PLayerInfo.GetInstance().currentLevelID = levelID;
		PLayerInfo.GetInstance().currentStageID = ltemp.StageID;
		PLayerInfo.GetInstance().CurrentGameRank = ltemp.Rank;
		PLayerInfo.GetInstance().Bag.SetActive(false);
		// Before MapScene loads, the panel two levels up is closed through its PromptTipsUI.
		transform.parent.parent.GetComponent<PromptTipsUI>().Close();
		SceneManager.LoadScene ("MapScene");

	}
}
