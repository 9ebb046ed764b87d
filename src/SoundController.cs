/*
 * Plays one-shot sound effects through a single AudioSource that lasts across scenes. Mute and
 * volume come from saved preferences at start, and each effect method plays a fixed clip index.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour {

    public static SoundController Sound;
    public AudioClip[] SoundClips;
    public AudioSource audiosource;

    private void Awake ()
    {
        // The first instance persists across scene loads, and any later duplicate destroys itself.
        // Sound therefore always points to the surviving instance.
        if (Sound == null)
        {
            DontDestroyOnLoad (gameObject);
            Sound = this;
                    
        }
        else if (Sound != this)
            {
            Destroy (gameObject);
        }
    }

    void Start () {

        //声音的开关
        if (PlayerPrefs.GetInt ("SOUND") == 0) {
            audiosource.mute = true;
        }else {
            audiosource.mute = false;
        }
        SetVolume (PlayerPrefs.GetFloat ("SOUNDSLIDER"));
    }

    /// <summary>
    /// These change only the AudioSource; the saved preference is read just once, in Start.
    /// </summary>
    public void SoundON ()
    {
        audiosource.mute = false;
    }
    public void SoundOFF ()
    {
        audiosource.mute = true;
    }


    //通用按钮音效
    public void Click ()
    {
        // PlayOneShot lets clips overlap instead of cutting each other off. SoundClips needs at
        // least 12 entries, since the highest index used is 11.
        audiosource.PlayOneShot (SoundClips [0]);
    
    }

    //放置格子音效
    public void PutCube ()
    {
        audiosource.PlayOneShot (SoundClips [1]);
    }

    //普通消除音效
    public void CommonEliminate ()
    {
        audiosource.PlayOneShot (SoundClips [2]);
    }

    //爆炸消除音效
    public void BoomEliminate ()
    {
        audiosource.PlayOneShot (SoundClips [3]);
    }

    //胜利音效
    public void Win ()
    {
        audiosource.PlayOneShot (SoundClips [4]);
    }

    //失败音效
    public void Lose ()
    {
        audiosource.PlayOneShot (SoundClips [5]);
    }

    //星星飞入
    public void StarIn ()
    {
        audiosource.PlayOneShot (SoundClips [6]);
    }

    //冰块精灵
    public void Fire ()
    {
        audiosource.PlayOneShot (SoundClips [7]);
    }

    //星星吃到时
    public void Star ()
    {
        audiosource.PlayOneShot (SoundClips [8]);
    }

    //即将超时
    public void Warning ()
    {
        audiosource.PlayOneShot (SoundClips [9]);
    }

    //射箭
    public void Shoot ()
    {
        audiosource.PlayOneShot (SoundClips [11]);
    }

    //开场倒计时
    public IEnumerator CountDown()
    {
        // The tick is delayed by half a second, and it plays only if the caller starts this as a
        // coroutine.
        yield return new WaitForSeconds (0.5f);
        audiosource.PlayOneShot (SoundClips [10]);
    }

    //设置音效大小
    public void SetVolume(float vol)
    {
       // AudioSource.volume is clamped to the range 0 to 1.
       audiosource.volume = vol;
    }


}
