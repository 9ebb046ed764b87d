/*
 * Keeps a colour-weakness display setting in PlayerPrefs, matches the UI toggles to it and copies
 * it into static fields on PLayerInfo. Start loads the stored on/off flag and the chosen mode (0
 * red, 1 green, 2 blue), sets the toggles to match and hides the mode window. The on/off handler
 * saves the flag, shows the mode window while the setting is on and reports an analytics page
 * event. The mode handler saves whichever mode toggle is on and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Lorroren_ColorAmblyopiaMode : MonoBehaviour {
    public Toggle isColorAmblyopia;
	public Toggle[] ColorAmblyopiaToggles;
    public GameObject ColorAmblyopiaMode_Window;
	// Use this for initialization
	void Start () {
		LoadColorAmblyopiaModeSetting();
	}

    /// <summary>
    /// 加载设置 
    /// </summary>
    public void LoadColorAmblyopiaModeSetting()
    {
        // GetInt returns 0 when the key is missing, so the setting starts off.
        int user_isColorAmblyopia = PlayerPrefs.GetInt("IsColorAmblyopia");
        isColorAmblyopia.isOn = (user_isColorAmblyopia == 0) ? false : true;
        ColorAmblyopiaMode_Window.SetActive(false);

        PLayerInfo.isColorAmblyopiaMode = isColorAmblyopia.isOn;
		// A missing key also yields 0, which selects the red toggle. A saved value outside the
		// toggle range turns every toggle off, so none of the branches below run and
		// currentColorAmblyopiaMode stays unchanged.
		int savedMode = PlayerPrefs.GetInt("ColorAmblyopiaMode");
		for (int i = 0; i < ColorAmblyopiaToggles.Length; i++) {
			if (i == savedMode) {
				ColorAmblyopiaToggles[i].isOn = true;
			}
			else
			{
				ColorAmblyopiaToggles[i].isOn = false;
			}
		}

		// Toggle index maps to the stored integer: 0 is RED, 1 is GREEN, 2 is BLUE.
		if (ColorAmblyopiaToggles [0].isOn) {
			
			PLayerInfo.currentColorAmblyopiaMode = PLayerInfo.ColorAmblyopiaMode.RED;
            PlayerPrefs.SetInt("ColorAmblyopiaMode", 0);
		} else if (ColorAmblyopiaToggles [1].isOn) {
			
			PLayerInfo.currentColorAmblyopiaMode = PLayerInfo.ColorAmblyopiaMode.GREEN;
            PlayerPrefs.SetInt("ColorAmblyopiaMode", 1);
		} else if (ColorAmblyopiaToggles [2].isOn) {
			
			PLayerInfo.currentColorAmblyopiaMode = PLayerInfo.ColorAmblyopiaMode.BLUE;
            PlayerPrefs.SetInt("ColorAmblyopiaMode", 2);
		}
		print(PLayerInfo.isColorAmblyopiaMode + ":" + PLayerInfo.currentColorAmblyopiaMode.ToString());
    }


    public void OnIsColorAmblyopiaValueChange()
    {
        PLayerInfo.isColorAmblyopiaMode = isColorAmblyopia;
        // The mode window opens when the setting is turned on, so a mode can be picked straight
        // away.
        ColorAmblyopiaMode_Window.SetActive(isColorAmblyopia.isOn);
        if (isColorAmblyopia.isOn)
        {
            PlayerPrefs.SetInt("IsColorAmblyopia",1);
            PLayerInfo.isColorAmblyopiaMode = true;
            Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("开启色弱模式");
        }
        else
        {
            PlayerPrefs.SetInt("IsColorAmblyopia", 0);
            PLayerInfo.isColorAmblyopiaMode = false;
            Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("关闭色弱模式");
        }
    }


    public void SetColorAmblyopiaMode()
    {
        // The first toggle that is on wins, checked in red, green, blue order. If none is on, only
        // the window closes.
        if (ColorAmblyopiaToggles[0].isOn)
        {
            PLayerInfo.currentColorAmblyopiaMode = PLayerInfo.ColorAmblyopiaMode.RED;
            PlayerPrefs.SetInt("ColorAmblyopiaMode",0);
            Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("开启红色弱");
        }
        else if (ColorAmblyopiaToggles[1].isOn)
		{
			
			PLayerInfo.currentColorAmblyopiaMode = PLayerInfo.ColorAmblyopiaMode.GREEN;
            PlayerPrefs.SetInt("ColorAmblyopiaMode",1);
            Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("开启绿色弱");
		}
		else if (ColorAmblyopiaToggles[2].isOn)
        {
            PLayerInfo.currentColorAmblyopiaMode = PLayerInfo.ColorAmblyopiaMode.BLUE;
            PlayerPrefs.SetInt("ColorAmblyopiaMode",2);
            Lorroren_GameDataStatisticalAnalysis._Instince.pageBegin("开启蓝色弱");
        }



        ColorAmblyopiaMode_Window.SetActive(false);
    }
}
