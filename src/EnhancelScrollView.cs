/*
 * Init must run first: until it fills dHorizontalValues, Update does nothing. Each frame, Update
 * moves horizontalValue along the tween, places and scales every card from the curves, and
 * renumbers the cards' stage slots. SetHorizontalTargetItemIndex starts a tween and blocks further
 * moves until Update sees it end. SetStageDataForUI then reloads the cards' data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The stage map's carousel, twin of EnhancelScrollView_Level over EnhanceItem cards: each card
/// sits at horizontalValue plus its own offset on the looping curves, and a move tweens
/// horizontalValue by whole slot steps.
/// </summary>
public class EnhancelScrollView : MonoBehaviour
{
    public List<EnhanceItem> scrollViewItems = new List<EnhanceItem>();
    public List<EnhanceItem> arrSortItems = new List<EnhanceItem>();
    public AnimationCurve scaleCurve;
    public AnimationCurve positionCurve;
    public float posCurveFactor = 1200;
    public float yPositionValue = 46;
    public EnhanceItem centerItem;
    public float dFactor = 0.2f;
    public float horizontalValue;
    public float horizontalTargetValue = 0.1f;
    private float originHorizontalValue = 0.1f;
    public float duration = 0.2f;
    private float currentDuration;
    private float[] dHorizontalValues;
    private List<Image> imageTargets = new List<Image>();
    private bool canChangeItem = true;
    public int UIStageID;
    static EnhancelScrollView instance;

    public static EnhancelScrollView GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        // Stage ID's last four digits, zero-based: 12100003 gives 3 - 1 = 2.
        UIStageID = PLayerInfo.GetInstance().currentStageID % 10000 - 1;
        // Offsets are spread evenly around the middle card; with five cards and dFactor 0.2 they
        // are 0.4, 0.2, 0, -0.2, -0.4.
        dHorizontalValues = new float[scrollViewItems.Count];
        // Cleared so that a second Init does not add every image twice.
        imageTargets.Clear();
        int centerIndex = scrollViewItems.Count / 2;
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            // Keeps each card's offset tied to it while imageTargets and arrSortItems are
            // re-sorted.
            scrollViewItems[i].scrollViewItemIndex = i;
            imageTargets.Add(scrollViewItems[i].GetComponent<Image>());
            dHorizontalValues[i] = dFactor * (centerIndex - i);
        }
        canChangeItem = true;
    }

    void Update()
    {
        if (dHorizontalValues == null)
        {
            return;
        }
        currentDuration += Time.deltaTime;
        if (currentDuration > duration)
        {
            currentDuration = duration;
            // The tween has ended, so the next card may be chosen.
            canChangeItem = true;
        }
        horizontalValue = Mathf.Lerp(originHorizontalValue, horizontalTargetValue, currentDuration / duration);
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            float added = dHorizontalValues[scrollViewItems[i].scrollViewItemIndex];
            scrollViewItems[i].UpdateScrollViewItems(positionCurve.Evaluate(horizontalValue + added) * posCurveFactor,
                yPositionValue, scaleCurve.Evaluate(horizontalValue + added));
        }
        // Larger cards draw on top; the left-to-right order gives each card its stage slot.
        imageTargets.Sort((l, r) => l.transform.localScale.x.CompareTo(r.transform.localScale.x));
        for (int i = 0; i < imageTargets.Count; i++)
        {
            imageTargets[i].transform.SetSiblingIndex(i);
        }
        arrSortItems.Sort((l, r) => l.posx.CompareTo(r.posx));
        for (int i = 0; i < arrSortItems.Count; i++)
        {
            // With UIStageID 2 and five cards, the cards from left to right get slots 0 to 4, so
            // the centre card holds the current stage.
            arrSortItems[i].UIindex = UIStageID - arrSortItems.Count / 2 + i;
        }
        if (centerItem == null && imageTargets.Count > 0)
        {
            // Until a card is chosen, the centre card is taken to be the largest one.
            centerItem = imageTargets[imageTargets.Count - 1].GetComponent<EnhanceItem>();
        }
    }

    /// <summary>
    /// Brings the card to the centre: a card right of centre needs negative steps, one per slot
    /// it is away, matched on the position curve within 0.01 (one step when it is between slots).
    /// </summary>
    public void SetHorizontalTargetItemIndex(int itemIndex)
    {
        EnhanceItem currentItem = scrollViewItems[itemIndex];
        if (!canChangeItem || centerItem == currentItem)
        {
            return;
        }
        // Blocks taps until Update finishes this tween.
        canChangeItem = false;
        centerItem = currentItem;
        float x = currentItem.transform.localPosition.x;
        int centerIndex = scrollViewItems.Count / 2;
        int stepCount = 1;
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            // Slot positions are measured with the centre at curve value 0.5.
            if (Mathf.Abs(x - positionCurve.Evaluate(0.5f - dFactor * (centerIndex - i)) * posCurveFactor) < 0.01f)
            {
                stepCount = Mathf.Abs(i - centerIndex);
                break;
            }
        }
        horizontalTargetValue += (x > positionCurve.Evaluate(0.5f) * posCurveFactor ? -dFactor : dFactor) * stepCount;
        currentDuration = 0;
        // The tween starts from where the carousel is now, so a move during drift does not jump.
        originHorizontalValue = horizontalValue;
        // Runs 0.11 s later, inside the default 0.2 s tween, after Update has renumbered UIindex.
        Invoke("SetStageDataForUI", 0.11f);
    }

    public void SetStageDataForUI()
    {
        for (int i = 0; i < arrSortItems.Count; i++)
        {
            StartCoroutine(arrSortItems[i].Init());
        }
    }
}
