/*
 * Spawns effects. Two methods place an effect prefab on a transform under that transform's parent,
 * one sends a UI star to a fixed point and removes it, and another activates an object already in
 * the scene. Callers reach it through the static effect field.
 */
using UnityEngine;

public class EffectSpawner : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before any instance wakes and refers to the most recent one
    /// that did.
    /// </summary>
    public static EffectSpawner effect;
    public GameObject parent;
    public GameObject[] EffectPrefabs;
    public GameObject ReadyGo;           //在场景中的物体
    public Transform UIEffectParent;
    private void Awake()
    {
        effect = this;
    }
    public GameObject CubeSmokeDown(Transform obj)
    {
        GameObject go = GameObject.Instantiate(EffectPrefabs[0]);

        // Parents with worldPositionStays false, then copies world position and rotation, so the
        // effect sits exactly on obj with its scale reset to one.
        go.transform.SetParent(obj.parent.transform, false);
        go.transform.position = obj.position;
        go.transform.eulerAngles = obj.eulerAngles;
        go.transform.localScale = Vector3.one;
        return go;
    }
    public GameObject CubeStarDown(Transform obj)
    {
        GameObject go = GameObject.Instantiate(EffectPrefabs[1]);

        go.transform.SetParent(obj.parent.transform, false);
        go.transform.position = obj.position;
        go.transform.eulerAngles = obj.eulerAngles;
        go.transform.localScale = Vector3.one;
        return go;
    }
    public void SorceStar(Vector3 startpos)                //点完添加Cube时出现星星飞入积分板
    {
        GameObject go = GameObject.Instantiate(EffectPrefabs[2]);
        go.transform.SetParent(UIEffectParent, false);
        // Moves from startpos to a fixed target over 1.2 seconds, and Destroy uses the same 1.2 so
        // the star is removed when the move ends.
        Ulti.MoveTo(go, startpos, new Vector2(-782.1f, 416.4f), 1.2f, 0);            //动画
        Destroy(go, 1.2f);

    }
    public void ShowEffect(GameObject eff)
    {
        eff.SetActive(true);
    }
    public void ShowReadyGo()
    {
        ShowEffect(ReadyGo);
    }
}
