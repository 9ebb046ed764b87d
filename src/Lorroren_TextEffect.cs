using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Pulses this Text's alpha between 1 and 0 until it is destroyed; each one-second tween starts the
/// next from its OnComplete.
/// </summary>
public class Lorroren_TextEffect : MonoBehaviour {

    private Text MyText;
    private float color_A = 1f;
    private Tweener tween;

    // Use this for initialization
    void Start () {
        MyText = GetComponent<Text>();
        OnChangeColor();
    }
	
	// Update is called once per frame
	void Update () {

        // Rewrites the alpha every frame from color_A, so alpha set elsewhere on the Text does not
        // last.
        MyText.color = new Color(MyText.color.r, MyText.color.g, MyText.color.b, color_A);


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
               1f,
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
