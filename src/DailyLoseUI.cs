/*
 * Failure screen for the daily challenge. On start it reports a failed daily run to statistics,
 * shows a random gameplay tip, stops the fight music and plays the lose sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLoseUI : MonoBehaviour {

    public Text Tips;
    int r;
    public string[] tishi={"使用道具更容易过关","在时间进度条轻空前消除所有方块才能过关",
        "左上角有小猴时,需要消除相应数量的方块才能过关","时间快到星级评价时有\"滴滴滴\"的声音提示",
        "可以使用缩放和快速旋转加快效率",
        "可以在设置界面中调整惯性速度"};

    void Start()
    {
        Lorroren_GameDataStatisticalAnalysis._Instince.DailyEnd_DataStatisical(false);
        // The integer Random.Range excludes the upper bound, so the index always falls inside
        // tishi.
        r=UnityEngine.Random.Range(0,tishi.Length);
        Tips.text = tishi[r];
        MusicController.Music.BG_FightStop();
        SoundController.Sound.Lose();
    }
}
