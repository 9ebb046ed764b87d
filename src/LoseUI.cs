/*
 * Failure screen for a normal level. It reports the level as failed with a timeout reason and
 * removes any help mask. It then shows a random tip, stops the fight music and plays the lose
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseUI : MonoBehaviour {

    public Text Tips;
    int playerScore;
    int star;
    int r;
    public string[] tishi = {"使用道具更容易过关","在时间进度条轻空前消除所有方块才能过关",
        "左上角有小猴时,需要消除相应数量的方块才能过关","时间快到星级评价时有\"滴滴滴\"的声音提示",
        "可以使用缩放和快速旋转加快效率",
        "可以在设置界面中调整惯性速度"};
	
    void Start() 
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.FailLevel(PLayerInfo.GetInstance().currentLevelID.ToString(),"超时");
        // The help mask is removed only when it exists, so a lose after the help finished is fine.
        if (HelpInfo.help.MaskObj != null)
        {
            Destroy(HelpInfo.help.MaskObj);
        }
        r = Random.Range (0, tishi.Length);
        Tips.text = tishi [r];
        MusicController.Music.BG_FightStop ();
        SoundController.Sound.Lose ();
    }
}
