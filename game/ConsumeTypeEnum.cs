/// <summary>
/// Currency of a pet's buy price (Pet_Data.buyCostType).
/// </summary>
public enum ConsumeTypeEnum
{
    diamond = 1,
    rmb = 2
}
