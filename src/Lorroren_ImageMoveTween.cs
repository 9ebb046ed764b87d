/*
 * Moves this object back and forth between two local positions, one second each way with an
 * OutBack ease; each tween's completion starts the next.
 */
using UnityEngine;
using DG.Tweening;

public class Lorroren_ImageMoveTween : MonoBehaviour
{

    [SerializeField]
    Vector3 PostionFrom, PostionTo;

    // Use this for initialization
    void Start()
    {
        Go();
    }

    public void Go()
    {
        transform.DOLocalMove(PostionTo, 1f).SetEase(Ease.OutBack).OnComplete(back);
    }
    public void back()
    {
        transform.DOLocalMove(PostionFrom, 1f).SetEase(Ease.OutBack).OnComplete(Go);
    }
}
