/*
 * Tracks whether a pointer is held on this UI element through EventSystem down and up events. It
 * forwards each event to the optional OnTouchDown or OnTouchUp action.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchListener : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    bool onTouched = false;
    public Action OnTouchDown;
    public Action OnTouchUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        onTouched = true;
        if(OnTouchDown != null)
        {
            OnTouchDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // The flag is updated before the callback, so handlers reading OnTouched see the new
        // state.
        onTouched = false;
        if (OnTouchUp != null)
        {
            OnTouchUp();
        }
    }
    public bool OnTouched { get { return onTouched; } }
}
