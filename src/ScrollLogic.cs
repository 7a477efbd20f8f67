using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Snapping scroll list. Drags (also forwarded by ScrollBtn children) move the ScrollRect's content
/// along the list's axis; on release the content settles so that the nearest of its children sits
/// at the content's origin.
/// </summary>
public class ScrollLogic : MonoBehaviour
{
    public ScrollRect scrollRect;
    public bool horizontal = true;
    public float settleSpeed = 10;

    protected bool isDragging;
    protected bool isSettling;
    protected Vector2 target;

    public void OnPointerDown(PointerEventData eventData)
    {
        isSettling = false;
    }

    public void BeginDrag(PointerEventData eventData)
    {
        isDragging = true;
        isSettling = false;
    }

    public void DoDrag(PointerEventData eventData)
    {
        RectTransform content = scrollRect.content;
        Vector2 pos = content.anchoredPosition;
        if (horizontal)
        {
            pos.x += eventData.delta.x;
        }
        else
        {
            pos.y += eventData.delta.y;
        }
        content.anchoredPosition = pos;
    }

    public void EndDrag(PointerEventData eventData)
    {
        isDragging = false;
        SettleToNearest();
    }

    /// <summary>
    /// ScrollBtn passes null; a release without a drag also settles.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isDragging)
        {
            SettleToNearest();
        }
    }

    void SettleToNearest()
    {
        RectTransform content = scrollRect.content;
        Vector2 pos = content.anchoredPosition;
        float nearest = float.MaxValue;
        for (int i = 0; i < content.childCount; i++)
        {
            // Content position that brings child i to the origin.
            Vector3 childPos = content.GetChild(i).localPosition;
            Vector2 childTarget = horizontal ? new Vector2(-childPos.x, pos.y) : new Vector2(pos.x, -childPos.y);
            float distance = (childTarget - pos).magnitude;
            if (distance < nearest)
            {
                nearest = distance;
                target = childTarget;
                isSettling = true;
            }
        }
    }

    void Update()
    {
        if (!isSettling)
        {
            return;
        }
        RectTransform content = scrollRect.content;
        content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, target, settleSpeed * Time.deltaTime);
        if ((content.anchoredPosition - target).magnitude < 0.5f)
        {
            content.anchoredPosition = target;
            isSettling = false;
        }
    }
}
