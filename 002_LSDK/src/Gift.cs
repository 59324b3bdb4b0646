/// <summary>
/// Page kinds of PanelGift.
/// </summary>
public enum Gift
{
    ChapterOne = 0,
    FirstCharge = 1,
    SilverVip = 2,
    PetPack = 3,
    GoldVip = 4,
    AllRolePack = 5,
    Exciting = 6,
    OnePercent = 10,
    SaiLuo = 12
}
