using System.Collections.Generic;

/// <summary>
/// Offers a gift pack at set moments of play, once per start for each moment and only while the
/// pack is not owned: the pet pack on the pet screen, the first-charge pack after a win and the
/// all-heroes pack after a defeat. Review builds (Version.IsApply) push no packs.
/// </summary>
public class ShowGiftBox : DDOLSingleton<ShowGiftBox>
{
    public static ShowGiftBox self
    {
        get { return mInstance; }
    }

    private readonly HashSet<GiftBoxPathEnum> shown = new HashSet<GiftBoxPathEnum>();

    public void beShowGiftBox(GiftBoxPathEnum path)
    {
        int kind;
        switch (path)
        {
            case GiftBoxPathEnum.Path_PetChose:
                kind = DataManager.Instance.isBuyAllPet() ? -1 : 3;
                break;
            case GiftBoxPathEnum.Path_GameSuccess:
                kind = DataManager.Instance.hasCharge ? -1 : 1;
                break;
            default:
                kind = DataManager.Instance.isBuyQuanJueSeLiBao ? -1 : 5;
                break;
        }
        if (kind < 0 || Version.Instance.IsApply || shown.Contains(path) || UIManager.Instance.GetUIObject(EnumUIType.PanelGift) != null)
        {
            return;
        }
        shown.Add(path);
        UIManager.Instance.OpenUI(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(kind);
    }
}
