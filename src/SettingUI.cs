/*
 * Settings panel with music, sound, effect and drag toggles and with music, sound and speed
 * sliders. The handlers apply audio changes at once and keep the chosen values in private fields.
 * SaveSetting writes those fields to PlayerPrefs, while Cancle reloads the stored values into the
 * fields and controls, so unsaved choices are dropped. Both close the panel. The speed slider
 * value times 50 becomes PLayerInfo.guanxingSpeed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour {

    public Toggle MusicToggle;
    /// <summary>
    /// 1 means on and 0 means off, matching how LoadSetting and Cancle turn the stored int into
    /// isOn. Sound, Effect and Drag follow the same rule.
    /// </summary>
    private int Music;
    public Toggle SoundToggle;
    private int Sound;
    public Toggle EffectToggle;
    private int Effect;
    public Toggle DragToggle;
    private int Drag;
    public Slider SpeedSlider;
    public Text SpeedValueText;
    public Slider SoundSlider;
    private float SoundValue;
    public Slider MusicSlider;
    private float MusicValue;
    public GameObject helpTips;
    /// <summary>
    /// Holds the raw slider value, not the speed. The applied speed and the label are this value
    /// times 50.
    /// </summary>
    private float SpeedValue=0.4f;
    // Use this for initialization
    void Start () {

        //加载设置信息数据
        LoadSetting();
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// 背景说哦音乐开关
    /// </summary>
    public void BMusic()
    {
        if (MusicToggle.isOn)
        {
            Music = 1;
            MusicController.Music.MusicON();
        }
        else
        {
            Music = 0;
            MusicController.Music.MusicOFF();
        }
        SoundController.Sound.Click();
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    public void  BSound()
    {
        if (SoundToggle.isOn)
        {
            Sound = 1;
            SoundController.Sound.SoundON();
        }
        else
        {
            Sound = 0;
            SoundController.Sound.SoundOFF();
        }
        SoundController.Sound.Click();
    }

    /// <summary>
    /// 滑动条调整背景音乐大小
    /// </summary>
    public void VMusic()
    {
        // The volume changes at once but reaches PlayerPrefs only when SaveSetting runs.
        MusicValue = MusicSlider.value;
        MusicController.Music.SetVolume(MusicSlider.value);
    }

    /// <summary>
    /// 滑动条调整音效大小
    /// </summary>
    public void VSound()
    {
        SoundValue = SoundSlider.value;
        SoundController.Sound.SetVolume(SoundSlider.value);
    }

    public void VSpeed()
    {
        SpeedValue = SpeedSlider.value;
        // With the slider at 0.4, guanxingSpeed becomes 20 and the label shows 20, as on load.
        PLayerInfo.GetInstance().guanxingSpeed = SpeedValue*50;
        // The label is rounded to a whole number while guanxingSpeed keeps the fraction. Example:
        // a slider of 0.333 gives a speed of 16.65 and a label of 17.
        SpeedValueText.text= Convert.ToInt32(SpeedValue * 50).ToString();
    }

    /// <summary>
    /// 加载设置信息
    /// </summary>
    public void LoadSetting()
    {
        // Speed comes from SPEEDSLIDER, 0.2 before the first save; 0.2 gives guanxingSpeed 10
        // and a label of 10.
        SpeedValue = PlayerPrefs.GetFloat("SPEEDSLIDER", 0.2f);
        SpeedSlider.value = SpeedValue;
        PLayerInfo.GetInstance().guanxingSpeed = SpeedValue*50;
        SpeedValueText.text = Convert.ToInt32(SpeedValue * 50).ToString();
        // SOUNDSLIDER, MUSICSLIDER and the toggle keys are read with no default, so before a first
        // save PlayerPrefs returns 0. The sliders then start at zero and every toggle is off.
        SoundValue = PlayerPrefs.GetFloat("SOUNDSLIDER");
        SoundSlider.value = SoundValue;
        MusicValue = PlayerPrefs.GetFloat("MUSICSLIDER");
        MusicSlider.value = MusicValue;
        Music = PlayerPrefs.GetInt("MUSIC");
        MusicToggle.isOn = Music == 0 ? false : true;
        Sound = PlayerPrefs.GetInt("SOUND");
        SoundToggle.isOn = Sound == 0 ? false : true;
        Effect = PlayerPrefs.GetInt("EFFECT");
        EffectToggle.isOn = Effect == 0 ? false : true;
        Drag = PlayerPrefs.GetInt("DRAG");
        DragToggle.isOn = Drag == 0 ? false : true;
        
    }

    /// <summary>
    /// 保存设置信息
    /// </summary>
    public void SaveSetting()
    {
        // Only here do the fields reach PlayerPrefs; the toggle and slider handlers change them in
        // memory alone.
        PlayerPrefs.SetFloat("MUSICSLIDER", MusicValue);
        PlayerPrefs.SetFloat("SOUNDSLIDER", SoundValue);        
        PlayerPrefs.SetFloat("SPEEDSLIDER", SpeedValue);
        PlayerPrefs.SetInt("SOUND", Sound);
        PlayerPrefs.SetInt("MUSIC", Music);
        PlayerPrefs.SetInt("EFFECT", Effect);
        PlayerPrefs.SetInt("DRAG", Drag);


        gameObject.SetActive(false);

    }

    /// <summary>
    /// Restores the fields and controls from the stored PlayerPrefs values, discarding anything not
    /// yet saved, then hides the panel.
    /// </summary>
    public void Cancle()
    {
        SpeedValue = PlayerPrefs.GetFloat("SPEEDSLIDER");
        SpeedSlider.value = SpeedValue;
        SoundValue = PlayerPrefs.GetFloat("SOUNDSLIDER");
        SoundSlider.value = SoundValue;
        MusicValue = PlayerPrefs.GetFloat("MUSICSLIDER");
        MusicSlider.value = MusicValue;
        Music = PlayerPrefs.GetInt("MUSIC");
        MusicToggle.isOn = Music == 0 ? false : true;
        Sound = PlayerPrefs.GetInt("SOUND");
        SoundToggle.isOn = Sound == 0 ? false : true;
        Effect = PlayerPrefs.GetInt("EFFECT");
        EffectToggle.isOn = Effect == 0 ? false : true;
        Drag = PlayerPrefs.GetInt("DRAG");
        DragToggle.isOn = Drag == 0 ? false : true;


        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opening help hides PLayerInfo.Panel and closing it shows that panel again, so these two
    /// methods never leave both visible at once.
    /// </summary>
    public void HelpTipsOpen()
    {
        helpTips.SetActive(true);
        PLayerInfo.GetInstance().Panel.SetActive(false);
    }
    public void HelpTipsClose()
    {
        helpTips.SetActive(false);
        PLayerInfo.GetInstance().Panel.SetActive(true);
    }

}
