namespace LSDK
{
    /// <summary>
    /// 解锁关卡的类型 (the Chinese names are the ones the SDK side uses, the English ones the game's).
    /// </summary>
    public enum LOpenLevelType
    {
        TwoLevel = 1,
        解锁到指定关卡 = TwoLevel,
        ThreeLevel = 2,
        解锁后面关卡 = ThreeLevel,
        Openall = 3,
        开启全关卡 = Openall,
    }
}
