/// <summary>
/// Page kinds of PanelGift (passed to PanelGift.Init as int).
/// </summary>
public enum Gift
{
    Exciting = 6
}
