using UnityEngine;

/// <summary>
/// Background music player reached through the static Music; like SoundController, one instance
/// is kept for the whole run. MusicClips[0] is the menu music, the others the fight music.
/// </summary>
public class MusicController : MonoBehaviour {

    public static MusicController Music;
    public AudioClip[] MusicClips;
    public AudioSource audiosource;

    private void Awake ()
    {
        if (Music == null)
        {
            DontDestroyOnLoad (gameObject);
            Music = this;
        }
        else if (Music != this)
        {
            Destroy (gameObject);
        }
    }

    void Start () {
        //音乐的开关
        audiosource.mute = PlayerPrefs.GetInt ("MUSIC") == 0;
        SetVolume (PlayerPrefs.GetFloat ("MUSICSLIDER"));
    }

    // A clip already playing is left running, so the menu music does not restart on each scene.
    private void Play (int index)
    {
        if (audiosource.isPlaying && audiosource.clip == MusicClips [index])
            return;
        audiosource.clip = MusicClips [index];
        audiosource.Play ();
    }

    //菜单背景音乐
    public void BG_menu ()
    {
        Play (0);
    }

    //战斗背景音乐
    public void BG_FightPlay (int index)
    {
        Play (index);
    }

    public void BG_FightStop ()
    {
        audiosource.Stop ();
    }

    public void MusicON ()
    {
        audiosource.mute = false;
    }
    public void MusicOFF ()
    {
        audiosource.mute = true;
    }

    //设置音乐大小
    public void SetVolume (float vol)
    {
        audiosource.volume = vol;
    }
}
