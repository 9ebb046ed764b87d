/*
 * Ticks the shared timer each frame only while the game is DOING.
 */
using UnityEngine;

public class TimerUpdate : MonoBehaviour
{
    private void Update()
    {
        if(MFGameController.controller.GameState == (int)PublicDefineType.GameState.DOING)
        {
            Timer.timer.Tick();
        }
    }
}
