/*
 * Builds a five-card level carousel in Awake and starts it in OnEnable. Awake makes five copies of
 * the prefab, adds an item and a drag handler to each, and puts each copy under the scroll view.
 * Each card goes into both item lists of the scroll view and into DataLoader.Data.LStagelist. A
 * drag that ends left or right is passed to the scroll view's left or right button. Unity runs
 * Awake before the first OnEnable, so OnEnable can read the items, set the spacing and then call
 * the scroll view's Init.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class EnhanceShow_Level : MonoBehaviour
{

    /// <summary>
    /// 滚动视图组件
    /// </summary>
    private EnhancelScrollView_Level m_enhanceScrollView;
    public Transform m_ScrollView;
    public GameObject prefab;
    public bool isstart = true;

    void Awake()
    {
        // The stage index is currentStageID % 10000 - 1, so an ID of 10003 selects element 2.
        DataLoader.Data.StageObjList[PLayerInfo.GetInstance().currentStageID % 10000 - 1].GetCurrentLevel();
        m_enhanceScrollView = m_ScrollView.GetComponent<EnhancelScrollView_Level>();
        // Looping the curves lets them be evaluated outside 0..1, because each step moves
        // horizontalTargetValue further in one direction without bounds.
        m_enhanceScrollView.scaleCurve.postWrapMode = WrapMode.Loop;
        m_enhanceScrollView.scaleCurve.preWrapMode = WrapMode.Loop;
        m_enhanceScrollView.positionCurve.postWrapMode = WrapMode.Loop;
        m_enhanceScrollView.positionCurve.preWrapMode = WrapMode.Loop;
        for (int i = 0; i < 5; i++)
        {
            //实例化预制体
            GameObject go = Instantiate(prefab);
            EnhanceItem_Level item = go.AddComponent<EnhanceItem_Level>();
            CDragOnCard_Level dragCard = go.AddComponent<CDragOnCard_Level>();
            go.name = i.ToString();
            // Only Left and Right are acted on; any other drag end position is ignored.
            dragCard.EndDragCallBack = delegate(DragPosition pos)
                {
                    if (pos == DragPosition.Left)
                    {
                        m_enhanceScrollView.OnBtnLeftClick();
                    }
                    else if (pos == DragPosition.Right)
                    {
                        m_enhanceScrollView.OnBtnRightClick();
                    }
                };

            // The index is set here so that Init can later reassign the same value from the list
            // order.
            item.scrollViewItemIndex = i;
            item.transform.SetParent(m_ScrollView);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            m_enhanceScrollView.scrollViewItems.Add(item);
            m_enhanceScrollView.arrSortItems.Add(item);
            DataLoader.Data.LStagelist.Add(go.GetComponent<LevelStageObj>());
            if (isstart)
            {
                StartCoroutine(item.Init());
            }
        }
        // The flag is cleared after the loop, so every one of the five items started its Init
        // above.
        if (isstart)
        {
            isstart = false;
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < 5; i++)
        {
            StartCoroutine(m_enhanceScrollView.scrollViewItems[i].Init());
        }
        // Spacing on the curves is one item's share of 0..1, so five items give 0.2.
        m_enhanceScrollView.dFactor = 1f / m_enhanceScrollView.scrollViewItems.Count;
        m_enhanceScrollView.Init();

    }
    /// <summary>
    /// currentID is used directly as a list index, with no offset.
    /// </summary>
    private LevelObj GetLevelByID(int currentID)
    {
        return DataLoader.Data.LevelObjList[currentID];
    }
}
