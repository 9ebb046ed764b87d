using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Which way a drag on a carousel card went.
/// </summary>
public enum DragPosition
{
    Left,
    Right,
}

/// <summary>
/// Reports the direction of a finished drag on a level-view carousel card through EndDragCallBack.
/// </summary>
public class CDragOnCard_Level : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Action<DragPosition> EndDragCallBack;
    private Vector2 beginPos;

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginPos = eventData.position;
    }

    // A finger moving left gives Left, moving right gives Right; no sideways move reports nothing.
    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - beginPos.x;
        if (EndDragCallBack == null || dx == 0)
        {
            return;
        }
        EndDragCallBack(dx < 0 ? DragPosition.Left : DragPosition.Right);
    }
}
