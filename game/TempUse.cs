/// <summary>
/// Carries the fragment item and pet index into the PanelTanChu fragment popup.
/// </summary>
public class TempUse
{
    public ItemIdEnum itemIdEnum;
    public int curSelect;
}
