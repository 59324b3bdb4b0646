/// <summary>
/// Sent through LGameEventDispatcher after a gift pack was bought, so open screens can refresh.
/// </summary>
public class BuyGiftEvent : LGameEvent
{
    public ItemIdEnum itemId;

    public BuyGiftEvent(ItemIdEnum itemId)
    {
        this.itemId = itemId;
    }
}
