using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Pulses this Image's alpha between 0.2 and 0 until it is destroyed; each one-second tween starts
/// the next from its OnComplete.
/// </summary>
public class Lorroren_ImageEffect : MonoBehaviour
{

    private Image myImage;
    private float color_A = 0.2f;
    private Tweener tween;

    // Use this for initialization
    void Start()
    {
        myImage = GetComponent<Image>();
        OnChangeColor();
    }

    // Update is called once per frame
    void Update()
    {

        // Rewrites the alpha every frame from color_A, so any alpha set elsewhere on the Image is
        // overwritten the next frame.
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, color_A);


    }

    public void OnChangeColor()
    {

        tween = DOTween.To(
               () => color_A,
               (x) => color_A = x,
               0f,
               1f
         ).OnComplete(BackChange);
    }

    public void BackChange()
    {
        tween = DOTween.To(
               () => color_A,
               (x) => color_A = x,
               0.2f,
               1f
         ).OnComplete(OnChangeColor);

    }

    // The loop restarts itself from OnComplete, so the running tween is killed with the object.
    void OnDestroy()
    {
        if (tween != null)
            tween.Kill();
    }
}
