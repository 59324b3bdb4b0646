using System;

/// <summary>
/// An item and its amount (a price or a reward line).
/// </summary>
[Serializable]
public class CostItemNum
{
    public ItemIdEnum itemType;
    public int num;
}
