using UnityEngine;
using DG.Tweening;

public static class Ulti
{
    /// <summary>
    /// Puts the object and everything under it on the named layer.
    /// </summary>
    public static void ChangeLayer(GameObject go, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            ChangeLayer(go.transform.GetChild(i).gameObject, layerName);
        }
    }

    /// <summary>
    /// Flies a UI object from the screen point of a world position to a local position on its
    /// canvas, taking time seconds after delay seconds.
    /// </summary>
    public static void MoveTo(GameObject go, Vector3 startpos, Vector2 target, float time, float delay)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(startpos);
        go.transform.localPosition = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0);
        if (delay > 0)
        {
            float wait = 0;
            DOTween.To(() => wait, x => wait = x, 1f, delay).OnComplete(() => go.transform.DOLocalMove(target, time));
        }
        else
        {
            go.transform.DOLocalMove(target, time);
        }
    }
}
