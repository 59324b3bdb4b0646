using UnityEngine;
using UnityEngine.EventSystems;

public enum EnumTouchEventType
{
    OnClick,
}

/// <summary>
/// Handler shape of every button callback: the clicked object, the pointer data and the extra
/// values given to SetEventHandle.
/// </summary>
public delegate void TouchEventHandle(GameObject listener, object args, params object[] param);

/// <summary>
/// Click helper added on demand to a UI object. One handler per event type: setting it again
/// replaces the old one, so panels that bind in OnEnable do not stack handlers.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    private TouchEventHandle onClick;
    private object[] clickParams = new object[0];

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void SetEventHandle(EnumTouchEventType type, TouchEventHandle handle, params object[] param)
    {
        if (type == EnumTouchEventType.OnClick)
        {
            onClick = handle;
            clickParams = param ?? new object[0];
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject, eventData, clickParams);
        }
    }
}
