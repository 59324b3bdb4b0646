/// <summary>
/// Kind of shortfall popup for PanelTanChu.InitBuy.
/// </summary>
public enum NumType
{
    coinBuy = 2,
    diamondBuy = 3,
    fragBuy = 5
}
