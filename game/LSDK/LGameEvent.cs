namespace LSDK
{
    /// <summary>
    /// SDK事件基类; listeners subscribe by the event's type name.
    /// </summary>
    public class LGameEvent
    {
    }
}
