/*
 * Publishes the scene's instance in a static field during Awake.
 */
using UnityEngine;

public class StageSpawner : MonoBehaviour {
    public static StageSpawner stagespawer;
    void Awake()
    {
        stagespawer = this;
    }
}
