using UnityEngine;

/// <summary>
/// Shop tile: a click pays for itemId (real money, through the SDK) and on success grants giveNum
/// of giveId. The month-gift tile has its itemId set by ShopMonthSet and grants through the SDK.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public ItemIdEnum itemId;
    public ItemIdEnum giveId;
    public int giveNum;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        Payment.Instance.StartBuyItem(itemId, (payResult, chargeId, count) =>
        {
            if (giveNum > 0)
            {
                Payment.Instance.AddItem(giveId, giveNum);
                DataManager.Instance.SetSaveData();
            }
        });
    }
}
