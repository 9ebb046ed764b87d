/*
 * Snaps a horizontal ScrollRect to the nearest of ten fixed page positions when a drag ends,
 * tweening there over 0.3 seconds with an OutBack ease.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Lorroren_SlidePanel : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public ScrollRect scrollRect;
    /// <summary>
    /// These are normalized positions; entries 0 and 1 are both 0, and entries 8 and 9 are both 1,
    /// so those page pairs land on the same spot.
    /// </summary>
    private float[] pageArray = { 0f, 0f, 0.072f, 0.242f, 0.405f, 0.571f, 0.741f, 0.906f, 1f, 1f };//生成10页位置
    public float smoothing = 10;//scrollBar滑动平滑系数  
    private float targetHorizontalPosition;//当鼠标拖拽抬起后，应该增加的Bar值
    private bool isDraging;//判断是否在拖拽

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

	public void ChangePage( int pageNumber)
	{		
		// pageNumber must be from 0 to 9, or the array lookup throws.
		float target = pageArray [pageNumber];
        DOTween.To(
                ()=>scrollRect.horizontalNormalizedPosition,
                (x)=>scrollRect.horizontalNormalizedPosition=x,
                target , 
                0.3f
            ).SetEase(Ease.OutBack);              
	}

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDraging = true;
    }

    //拖拽结束,排序Mathf.Aps求最小页码  
    public void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;
        float posX = scrollRect.horizontalNormalizedPosition;
        int index = 0;
        // Picks the nearest entry by absolute distance; only a strictly smaller distance replaces
        // the current best, so ties keep the lower index. For example, posX 0.3 gives index 3,
        // position 0.242.
        float offset = Mathf.Abs(pageArray[index] - posX);
        for (int i = 1; i < pageArray.Length; i++)
        {
            float distance = Mathf.Abs(pageArray[i] - posX);
            if (distance < offset)
            {
                index = i;
                offset = distance;
            }
        }
        targetHorizontalPosition = pageArray[index];
        ChangePage(index );
    }  

}
