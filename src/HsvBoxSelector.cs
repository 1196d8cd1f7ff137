/*
 * Receives pointer presses and drags on this UI element and sends each one through PlaceCursor,
 * which logs the pointer's screen position beside the element's transform position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Gets press and drag events from the EventSystem through IPointerDownHandler and IDragHandler.
/// </summary>
public class HsvBoxSelector : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IDragHandler
{
    public HSVDragger dragger;
    RectTransform rectTransform;
    void Awake()
    {
        // Cached once so that every later pointer event can read the element's position without a
        // lookup.
        rectTransform = GetComponent<RectTransform>();
    }
    void Update()
    {
    }
    /// <summary>
    /// Press and drag both call this, so the first touch is handled the same way as later movement.
    /// </summary>
    void PlaceCursor(PointerEventData eventData)
    {
        Debug.Log(eventData.position + " " + rectTransform.position);
    }
    public void OnDrag(PointerEventData eventData)
    {
        PlaceCursor(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PlaceCursor(eventData);
    }

}
