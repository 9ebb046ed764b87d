/*
 * Runs a looping carousel from one value, horizontalValue, which Update moves from
 * originHorizontalValue toward horizontalTargetValue over duration. Each item's x position and
 * scale come from positionCurve and scaleCurve, evaluated at that value plus the item's fixed
 * offset in dHorizontalValues. Update does nothing until Init has run. A button or a drag calls
 * SetHorizontalTargetItemIndex, which shifts the target by whole multiples of dFactor and blocks
 * further moves until the animation finishes. Each frame, images are restacked by scale, and
 * arrSortItems is reordered by x and given UIindex values around the current stage. 0.11 s after a
 * move, the five items re-run Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class EnhancelScrollView_Level : MonoBehaviour
{
 
    public List<EnhanceItem_Level> scrollViewItems = new List<EnhanceItem_Level>();
    public AnimationCurve scaleCurve;
    public AnimationCurve positionCurve;
    public float posCurveFactor = 1200;
    public float yPositionValue = 46;
    public EnhanceItem_Level centerItem;
    private EnhanceItem_Level preCenterItem;
    private float[] moveHorizontalValues;
    private float[] dHorizontalValues;
    private List<Image> imageTargets = new List<Image>();
    private bool canChangeItem = true;
    public float dFactor = 0.1f;
    public int MaxShowCount = 9;
    public float horizontalValue;
    public float horizontalTargetValue = 0.1f;
    private float originHorizontalValue = 0.1f;
    public float duration = 0.2f;
    private float currentDuration;
    /// <summary>
    /// The latest instance to run Awake replaces any earlier one.
    /// </summary>
    static EnhancelScrollView_Level instance;
    public List<EnhanceItem_Level> arrSortItems = new List<EnhanceItem_Level>(); //保存用的对象
        
    private bool isInit = false;
    public int UIStageID;

    public static EnhancelScrollView_Level GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

 
    public void Init()
    {
      
        UIStageID = PLayerInfo.GetInstance().currentStageID % 10000 - 1;
        // The arrays are created only once, with the item count at the first Init.
        if (moveHorizontalValues == null)
        {
            moveHorizontalValues = new float[scrollViewItems.Count];
        }
        if (dHorizontalValues == null)
        {
            dHorizontalValues = new float[scrollViewItems.Count];
        }
        if (imageTargets == null)
        {
            imageTargets = new List<Image>();
        }
        // A second Init (the carousel enabled again) lists the same images anew.
        imageTargets.Clear();
        // Five items give a center index of 2.
        int centerIndex = scrollViewItems.Count / 2;
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            scrollViewItems[i].scrollViewItemIndex = i;
            Image image = scrollViewItems[i].gameObject.GetComponent<Image>();
            imageTargets.Add(image);
            // With dFactor 0.2, the offsets for items 0 to 4 are 0.4, 0.2, 0, -0.2 and -0.4.
            dHorizontalValues[i] = dFactor * (centerIndex - i);
            dHorizontalValues[centerIndex] = 0;
            moveHorizontalValues[i] = 0.5f - dHorizontalValues[i];
        }
        canChangeItem = true;
        isInit = true;
    }


    public void UpdateEnhanceScrollView(float fValue)
    {
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            EnhanceItem_Level item = scrollViewItems[i];
            // The offset is looked up by the item's own index, not by the loop position.
            float xPos = GetXPosValue(fValue, dHorizontalValues[item.scrollViewItemIndex]);
            float scale = GetScaleValue(fValue, dHorizontalValues[item.scrollViewItemIndex]);
            item.UpdateScrollViewItems(xPos, yPositionValue, scale);
        }
        EnhanceItem_Level item_c;
        // This pairwise swap sort orders the first five arrSortItems by ascending posx, so the
        // list needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            for (int j = i + 1; j < 5; j++)
            {
                if (arrSortItems[j].posx < arrSortItems[i].posx)
                {
                    item_c = arrSortItems[j];
                    arrSortItems[j] = arrSortItems[i];
                    arrSortItems[i] = item_c;
                }
            }
        }
        for (int i = 0; i < 5; i++)
        {
            // With UIStageID 7, items from left to right get UIindex 5 to 9, so the center item
            // matches the current stage.
            arrSortItems[i].UIindex = UIStageID - 2 + i;

        }
    }


    void Update()
    {
        if (!isInit)
        {
            return;
        }
        currentDuration += Time.deltaTime;
        // Clamping at duration keeps dValue at 1 once the move ends, and only then are new moves
        // allowed again.
        if (currentDuration > duration)
        {
            currentDuration = duration;
            // A center item is picked 0.1 s later, once SortDepth has put the largest-scale image
            // last among the children.
            if (centerItem == null)
            {
                Invoke("SetCenterItem", 0.1f);
            }
            canChangeItem = true;
        }
        SortDepth();
        float dValue = currentDuration / duration;
        horizontalValue = Mathf.Lerp(originHorizontalValue, horizontalTargetValue, dValue);
        UpdateEnhanceScrollView(horizontalValue);
    }
    void SetCenterItem()
    {
        Transform trans = transform.GetChild(transform.childCount - 1);
        if (trans != null)
        {
            centerItem = trans.GetComponent<EnhanceItem_Level>();
        }
    }
    float GetScaleValue(float sliderValue, float added)
    {
        return scaleCurve.Evaluate(sliderValue + added);
    }

    float GetXPosValue(float sliderValue, float added)
    {
        return positionCurve.
            Evaluate(sliderValue + added) * posCurveFactor;
    }

    public void SortDepth()
    {
        // Images sort by ascending scale, so the largest takes the last sibling index and draws on
        // top.
        imageTargets.Sort(new CompareDepthMethod());
        for (int i = 0; i < imageTargets.Count; i++)
        {
            imageTargets[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Checks which resting slot, at horizontal value 0.5, has an x within 0.01 of the target x and
    /// returns how many slots it is from the center. With five items, slot 4 returns 2; -1 means no
    /// slot matched.
    /// </summary>
    int GetMoveCurveFactorCount(float targetXPos)
    {
        int centerIndex = scrollViewItems.Count / 2;
        for (int i = 0; i < scrollViewItems.Count; i++)
        {
            float horVal = 0.5f - dFactor * (centerIndex - i);
            float xPos = positionCurve.
    Evaluate(horVal) * posCurveFactor;
            if (Mathf.Abs(targetXPos - xPos) < 0.01f)
            {
                return Mathf.Abs(i - centerIndex);
            }
        }
        return -1;
    }
    public void SetHorizontalTargetItemIndex(int itemIndex)
    {
        if (!canChangeItem)
        {
            return;
        }
        EnhanceItem_Level currentItem = scrollViewItems[itemIndex];
        if (centerItem == currentItem)
        {
            return;
        }
        canChangeItem = false;
        preCenterItem = centerItem;
        centerItem = currentItem;
        float center = positionCurve.Evaluate(0.5f) * posCurveFactor;
        bool move = false;
        // An item right of the center lowers the target value so the items slide left, and an item
        // left of the center raises it.
        if (currentItem.transform.localPosition.x > center)
        {
            move = true;
        }
        //计算走多少个Item
        int stepCount = GetMoveCurveFactorCount(currentItem.transform.localPosition.x);
        // An item caught between resting slots, for example during a move, counts as one step.
        if (stepCount == -1)
        {
            stepCount = 1;
        }
        float stepValue = 0;
        if (move)
        {
            stepValue = -dFactor * stepCount;
        }
        else
        {
            stepValue = dFactor * stepCount;
        }
        horizontalTargetValue += stepValue;
        // Resetting the timer and the origin restarts the lerp from the position reached so far.
        currentDuration = 0;
        originHorizontalValue = horizontalValue;
        // Item data is refreshed just after the move begins.
        Invoke("SetStageDataForUI", 0.11f);
    }

    public void OnBtnRightClick()
    {
        if (!canChangeItem)
        {
            return;
        }
        // Going right from the last index wraps to 0.
        int itemIndex = centerItem.scrollViewItemIndex + 1;
        if (itemIndex > scrollViewItems.Count - 1)
        {
            itemIndex = 0;
        }
        SetHorizontalTargetItemIndex(itemIndex);
    }

    public void OnBtnLeftClick()
    {
        if (!canChangeItem)
        {
            return;
        }
        // Going left from index 0 wraps to the last index.
        int itemIndex = centerItem.scrollViewItemIndex - 1;
        if (itemIndex < 0)
        {
            itemIndex = scrollViewItems.Count - 1;
        }
        SetHorizontalTargetItemIndex(itemIndex);
    }

    public void SetStageDataForUI()
    {
        for (int i = 0; i < 5; i++)
        {
            StartCoroutine(arrSortItems[i].Init());
        }
    }


    /// <summary>
    /// Orders images by x scale, smallest first, and treats equal scales as equal.
    /// </summary>
    public class CompareDepthMethod : IComparer<Image>
    {
        public int Compare(Image left, Image right)
        {
            if (left.transform.localScale.x > right.transform.localScale.x)
            {
                return 1;
            }
            else if (left.transform.localScale.x < right.transform.localScale.x)
            {
                return -1;
            }
            return 0;
        }

    }
}
