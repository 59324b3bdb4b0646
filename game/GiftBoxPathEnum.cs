/// <summary>
/// The moment at which ShowGiftBox may offer a gift.
/// </summary>
public enum GiftBoxPathEnum
{
    Path_PetChose,
    Path_GameSuccess,
    Path_GameFalied
}
