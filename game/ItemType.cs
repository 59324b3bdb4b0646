/// <summary>
/// Reward kind of an achievement; also the index of its reward icon.
/// </summary>
public enum ItemType
{
    JinBi,
    ZuanShi,
    AoTeShuiJing,
    TiLi
}
