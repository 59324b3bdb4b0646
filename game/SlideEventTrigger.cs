using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Swipe detector over the 3D showcase: a horizontal swipe longer than minDistance shows the
/// previous (finger to the right) or next (finger to the left) entry, a tap runs the point action.
/// </summary>
public class SlideEventTrigger : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler
{
    public float minDistance = 50;
    private Action beforeAction;
    private Action nextAction;
    private Action pointAction;

    public void setMoveAction(Action before, Action next, Action point)
    {
        beforeAction = before;
        nextAction = next;
        pointAction = point;
    }

    // Needed so the event system starts a drag on this object; the swipe is judged at its end.
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - eventData.pressPosition.x;
        Action action = dx >= minDistance ? beforeAction : (dx <= -minDistance ? nextAction : null);
        if (action != null)
        {
            action();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (pointAction != null)
        {
            pointAction();
        }
    }
}
