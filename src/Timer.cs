using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's clock: GameTime counts the template's AllTime down while TimerUpdate ticks it, the
/// time bar and its star marks show it, and the end of the level shows its screen.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer timer;
    public float GameTime;          //剩余时间
    public int AllTime;
    public GameObject TopUI;
    public GameObject MaskObj;
    public GameObject winUI;
    public GameObject loseUI;
    public GameObject dailyWinUI;
    public GameObject dailyLoseUI;
    int[] starTimes;
    int lastSecond;

    void Awake()
    {
        timer = this;
    }

    void Start()
    {
        MFGameController c = MFGameController.controller;
        if (PLayerInfo.MODE == 2)
        {
            AllTime = c.currentDailyTemp.AllTime;
            starTimes = new int[] { c.currentDailyTemp.OneStarTime, c.currentDailyTemp.TwoStarTime, c.currentDailyTemp.ThreeStarTime };
        }
        else
        {
            AllTime = c.currentLevelTemp.AllTime;
            starTimes = new int[] { c.currentLevelTemp.OneStarTime, c.currentLevelTemp.TwoStarTime, c.currentLevelTemp.ThreeStarTime };
        }
        GameTime = AllTime;
        lastSecond = AllTime;
        TopUI top = TopUI.GetComponent<TopUI>();
        top.SetOneStar((float)starTimes[0] / AllTime);
        top.SetTwoStar((float)starTimes[1] / AllTime);
        top.SetThreeStar((float)starTimes[2] / AllTime);
        ShowTime();
    }

    /// <summary>
    /// One frame of play. The last three seconds before a star is lost, and before the time is
    /// up, beep once a second.
    /// </summary>
    public void Tick()
    {
        GameTime -= Time.deltaTime;
        int second = (int)System.Math.Ceiling(GameTime);
        if (second < lastSecond)
        {
            lastSecond = second;
            if (Near(second, starTimes[2]) || Near(second, starTimes[1]) || Near(second, 1))
            {
                SoundController.Sound.Warning();
            }
        }
        if (GameTime <= 0)
        {
            GameTime = 0;
            MFGameController.controller.GameState = (int)PublicDefineType.GameState.LOSE;
            (PLayerInfo.MODE == 2 ? dailyLoseUI : loseUI).SetActive(true);
        }
        ShowTime();
    }

    static bool Near(int second, int starTime)
    {
        return second >= starTime && second < starTime + 3;
    }

    void ShowTime()
    {
        GameObject bar = TopUI.GetComponent<TopUI>().TimeBar;
        Image fill = bar.GetComponent<Image>();
        if (fill != null) fill.fillAmount = GameTime / AllTime;
        Text text = bar.GetComponentInChildren<Text>();
        if (text != null) text.text = ((int)System.Math.Ceiling(GameTime)).ToString();
    }

    /// <summary>
    /// The level is cleared; a level already lost on time stays lost.
    /// </summary>
    public void Win()
    {
        if (GameTime <= 0) return;
        MFGameController.controller.GameState = (int)PublicDefineType.GameState.WIN;
        (PLayerInfo.MODE == 2 ? dailyWinUI : winUI).SetActive(true);
    }
}
