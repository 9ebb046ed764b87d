/*
 * Positions and binds one stage item in a horizontal scroll view. The Init coroutine caches the
 * transform and waits briefly. It then fetches the StageObj and reads the stage for the current
 * rank and UIindex. Afterwards the scroll view places the item through UpdateScrollViewItems, and
 * clicks report scrollViewItemIndex back to it.
 */
using UnityEngine;
using System.Collections;

public class EnhanceItem : MonoBehaviour
{
    public int scrollViewItemIndex;
    public bool inRightArea = false;

    private StageObj sObj;
    private UnityEngine.Transform mTrs;
    public int StageID;
    public int UIindex;
    public float posx;

    private Vector3 targetPos = Vector3.one;
    private Vector3 targetScale = Vector3.one;

    public IEnumerator Init()
    {
        mTrs = transform;
        yield return new WaitForSeconds(0.01f);


        sObj = this.gameObject.GetComponent<StageObj>();

        if (this.UIindex >= 0 && this.UIindex <= 5)
        {
            // CurrentGameRank is 1-based: rank 2 with UIindex 3 reads myStageData[1][3].
            this.StageID = ButtonActionController.Click.myStageData[PLayerInfo.GetInstance().CurrentGameRank - 1][this.UIindex].ID;
        }


        SetStageData(this.UIindex);
    }


    void OnClickScrollViewItem()
    {
        EnhancelScrollView.GetInstance().SetHorizontalTargetItemIndex(scrollViewItemIndex);
    }

    public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue)
    {
        targetPos.x = xValue;
        targetPos.y = yValue;
        // Only x and y are set, so z of position and scale stays 1 from Vector3.one.
        targetScale.x = targetScale.y = scaleValue;


        mTrs.localPosition = targetPos;
        mTrs.localScale = targetScale;
        this.posx = xValue;
    }

    public void SetStageData(int index)
    {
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
