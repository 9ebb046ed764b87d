/*
 * Runs a three-tick countdown each time the object is enabled. It then switches the game to the
 * playing state, hides itself and starts the fight music.
 */
using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour {

    void OnEnable()
    {
        StartCoroutine(waitForOneSecond(3));
    }

    public IEnumerator waitForOneSecond(int time)
    {
        while (time > 0)
        {
            // CountDown plays its tick sound 0.5 s after it starts, so each tick lands halfway
            // through its one-second wait. The loop takes about three seconds in total.
            StartCoroutine(SoundController.Sound.CountDown());
            time--;
            yield return new WaitForSeconds(1);
        }
        MFGameController.controller.GameState = (int)PublicDefineType.GameState.DOING;

        this.gameObject.SetActive(false);
        MusicController.Music.BG_FightPlay(1);
    }
}
