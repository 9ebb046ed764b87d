/*
 * Spins a holder object every frame, except while the game is in the help state. It also swaps the
 * single 3D icon the holder shows.
 */
using UnityEngine;
using System.Collections;

public class Icon3DUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one callers reach.
    /// </summary>
    public static Icon3DUI icon3d;
    public GameObject[] iconPrefab;

    public float RotationSpeed;

    void Awake()
    {
        icon3d = this;
    }

    void Update () {

        if (MFGameController.controller.GameState != (int)PublicDefineType.GameState.HELP)
        {
            // The rotation is per frame, not scaled by time, so the spin rate follows the frame
            // rate.
            transform.Rotate(Vector3.up * RotationSpeed, Space.Self);
        }
    }

    public IEnumerator GetIcon(int r,bool show=false)
    {
        for (var i = 0; i < transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // stable during the loop.
            Destroy(transform.GetChild(i).gameObject);
        }

        // r indexes iconPrefab directly; the new icon is reset to the holder's origin, rotation
        // and unit scale.
        Transform tf = Instantiate(iconPrefab[r]).transform;
        tf.SetParent(transform);
        tf.localPosition = Vector3.zero;
        tf.localEulerAngles = Vector3.zero;
        tf.localScale = Vector3.one;
        tf.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
    }

}
