/*
 * Sets up the main camera from the current level's template data when the object wakes, and keeps
 * a countdown deadline that restarts each time the component is enabled.
 */
using UnityEngine;


/// <summary>
/// 摄像机旋转
/// </summary>
public class CameraRotate : MonoBehaviour
{
    public Camera mainCamera;
    public float intervalTime;
    private float allTime;
    private float countTime;
    public GameObject Axis;
    public float RotationSpeed;
    public Vector3 v;
    public int r = -1;

    void Awake()
    {
        // MODE 1 reads the regular level table and MODE 2 the daily table, both indexed by
        // currentLevelID; any other mode leaves the camera as placed in the scene.
        if (PLayerInfo.MODE == 1)
        {
            LevelTemplateData level = LocalStaticData.LevelTemplateDataArray[PLayerInfo.GetInstance().currentLevelID];
            mainCamera.transform.localEulerAngles = new Vector3(level.Angle, 0, 0);
            mainCamera.fieldOfView = level.Distance;
        }
        else if (PLayerInfo.MODE == 2)
        {
            DailyTemplateData level = LocalStaticData.DailyTemplateDataArray[PLayerInfo.GetInstance().currentLevelID];
            mainCamera.transform.localEulerAngles = new Vector3(level.Angle, 0, 0);
            mainCamera.fieldOfView = level.Distance;
        }
    }

    void OnEnable()
    {
        // The deadline is absolute game time: enabling at Time.time 5 with intervalTime 3 gives
        // allTime 8, so countTime reaches 0 at time 8.
        allTime = intervalTime + Time.time;
    }

    void OnDisable()
    {
        allTime = intervalTime;
    }

    void FixedUpdate()
    {
        countTime = allTime - Time.time;
        if (countTime <= 0)
        {
            
        }
    }
}
