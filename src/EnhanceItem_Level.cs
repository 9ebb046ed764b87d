/*
 * Binds one item of a horizontal level scroll view to one of six stage slots of the current rank.
 * Init caches the transform, yields, fetches the LevelStageObj, reads the slot's stage ID and then
 * shows or hides the item. The scroll view moves and scales it through UpdateScrollViewItems, and
 * clicks are reported by scrollViewItemIndex.
 */
using UnityEngine;
using System.Collections;

public class EnhanceItem_Level : MonoBehaviour
{
    public int scrollViewItemIndex;
    public bool inRightArea = false;

    private LevelStageObj sObj;
    private UnityEngine.Transform mTrs;
    public int StageID;
    public int UIindex;
    public float posx;

    private Vector3 targetPos = Vector3.one;
    private Vector3 targetScale = Vector3.one;

    public IEnumerator Init()
    {
        mTrs = transform;
        // A zero-second wait still defers the rest of Init to a later frame.
        yield return new WaitForSeconds(0f);


        sObj = this.gameObject.GetComponent<LevelStageObj>();

        if (this.UIindex >= 0 && this.UIindex <= 5)
        {
            this.StageID = ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank - 1][this.UIindex].ID;
        }


        SetStageData(this.UIindex);
    }


    void OnClickScrollViewItem()
    {
        EnhancelScrollView_Level.GetInstance().SetHorizontalTargetItemIndex(scrollViewItemIndex);
    }

    public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue)
    {
        targetPos.x = xValue;
        targetPos.y = yValue;
        targetScale.x = targetScale.y = scaleValue;


        // mTrs is assigned only in Init, so this must not run before Init has started.
        mTrs.localPosition = targetPos;
        mTrs.localScale = targetScale;
        this.posx = xValue;
    }

    public void SetStageData(int index)
    {
        // index is used as a slot index into the rank's six stages. Values outside 0..5 hide the
        // object.
        if (index >= 0 && index < 6)
        {
            this.gameObject.SetActive(true);
            sObj.Init(ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank - 1][index]);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

    }

}
