using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRect that exposes whether a drag is in progress.
/// </summary>
public class ColorScrollRect : ScrollRect
{
    public bool Dragging { get; private set; }
    /// <summary>
    /// Cleared on press, before the drag threshold is crossed; OnBeginDrag sets it and OnEndDrag clears it.
    /// </summary>
    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        Dragging = false;
        base.OnInitializePotentialDrag(eventData);
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        Dragging = true;
        base.OnBeginDrag(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        Dragging = true;
        base.OnDrag(eventData);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        Dragging = false;
        base.OnEndDrag(eventData);
    }
}
