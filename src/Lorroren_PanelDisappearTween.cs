/*
 * On Start, moves this panel up 180 world units while fading its background image and text to
 * transparent over the same 1.5 seconds, then destroys it when the move completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Lorroren_PanelDisappearTween : MonoBehaviour
{

    public Image bg;
    public Text text;

    public void TODisappear()
    {
        transform.DOMoveY(transform.position.y + 180, 1.5f).OnComplete(endTween);
        DOTween.ToAlpha(() => bg.color, x => bg.color = x, 0, 1.5f);//out
        DOTween.ToAlpha(() => text.color, x => text.color = x, 0, 1.5f);//out
    }

    // Use this for initialization
    void Start()
    {
        TODisappear();
    }

    public void endTween()
    {
        Destroy(gameObject);
    }
}
