/*
 * A confirmation panel for buying a hero (kind 1) or a pet (kind 2). A caller prepares it through
 * the public SetBuy, which fills the price text and head sprite and builds `action`: a delegate
 * that marks the save entry as owned at level 1, closes the panel and saves, followed by the
 * caller's callback. Confirming calls BuyRole, which either pays in diamonds, opening the top-up
 * prompt when short, or starts a real-money purchase and runs `action` only on a Complete result.
 * Cancel, the second cancel button and the background all just close the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class PanelIsBuy : MonoBehaviour
{
    /// <summary>
    /// 按钮
    /// </summary>
    [SerializeField]
    public Button btnBuy;
    [SerializeField]
    public Button btnCancel;
    [SerializeField]
    public Button btnCancel2;
    [SerializeField]
    public Button btnBg;
    [SerializeField]
    public Text textTip;
    [SerializeField]
    public Text textBuy;
    [SerializeField]
    public Text btnPrice;
    [SerializeField]
    public Image imgHead;

    public Sprite[] spAoteman;
    public Sprite[] spPet;
    public Transform diamondIma;
    public Transform diamondBuy;
    public Text diamondBuyText;

    /// <summary>
    /// Set in SetBuy from the hero or pet item id and handed to StartBuyItem in BuyRole; the
    /// diamond path in BuyRole looks the pet id up again instead.
    /// </summary>
    public ItemIdEnum forItemId;
    /// <summary>
    /// Built in SetBuy and invoked by BuyRole, so SetBuy must run before the buy button can do
    /// anything.
    /// </summary>
    Action action;

    /// <summary>
    /// index is 1-based: heroes 1–4 and pets 1–3 pick sprites at index-1.
    /// </summary>
    int kind;   //1是角色  2是宠物
    int index;
    /// <summary>
    /// Read only by OnclickBuy to choose which page name goes into the log entry.
    /// </summary>
    PanelType panelType;

    void Start()
    {
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnCancel.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnCancel2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(btnBg.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
       
    }

    /// <summary>
    /// Registers a close callback with UIManager while the panel is visible; OnDisable pops the
    /// last entry rather than this one, so the list stays balanced only if panels close in the
    /// reverse order they opened.
    /// </summary>
    void OnEnable()
    {
        UIManager.mInstance.PanelAction.Add(() => {
            OnclickCancel();
        });
    }

    void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count >= 1)
        {
            UIManager.mInstance.PanelAction.RemoveAt(UIManager.mInstance.PanelAction.Count - 1);
        }
    }

    // 按键响应
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // Three of the four buttons lead to the same close call; only btnBuy starts a purchase.
        if (go == btnBuy.gameObject)
        {
            OnclickBuy();
        }
        else if (go == btnCancel.gameObject)
        {
            OnclickCancel();
        }
        else if (go == btnCancel2.gameObject)
        {
            OnclickCancel();
        }
        else if (go == btnBg.gameObject)
        {
            OnclickCancel();
        }

    }

    public void OnclickBuy()
    {
        // The purchase is started before logging. Pet buys are logged only when opened from the
        // pet selection page, and hero buys only from the three listed pages.
        BuyRole();
        if(kind == 1)
        {
            if (panelType == PanelType.PanelSelectAoteman)
            {
                Logment.Instance.SetPageLog(false, "角色界面", "角色立即购买", UIManager.mInstance.beforePanelName);
            }
            else if (panelType == PanelType.PanelWeapon)
            {
                Logment.Instance.SetPageLog(false, "武器界面", "角色立即购买", UIManager.mInstance.beforePanelName);
            }
            else if (panelType == PanelType.PanelSkill)
            {
                Logment.Instance.SetPageLog(false, "技能界面", "角色立即购买", UIManager.mInstance.beforePanelName);
            }
        }
        else if (panelType == PanelType.PanelSelectPet)
        {
            Logment.Instance.SetPageLog(false, "宠物选择界面", "宠物立即购买", UIManager.mInstance.beforePanelName);
        }
    }
    /// <summary>
    /// Maps kind and index to another index: index-2 for heroes and index+2 for pets, e.g. hero 3
    /// gives 1 and pet 1 gives 3; kind 0 or anything else gives 0.
    /// </summary>
    int GetBuyRoleI()
    {
        switch (kind)
        {
            case 1:
                return index - 2;
            case 2:
                return index + 2;
        }
        return 0;
    }
    public void OnclickCancel()
    {
        UIManager.mInstance.CloseUI(EnumUIType.PanelIsBuy);
    }
    /// <summary>
    /// The given callback runs after the save-and-close step, because the new delegate is combined
    /// before it.
    /// </summary>
    void SetBuy(int kind, int index, Action action,PanelType pType)
    {
        this.kind = kind;
        this.index = index;
        // A kind other than 1 or 2 leaves the texts, forItemId and action from the previous setup
        // in place, but panelType is still updated below.
        switch (kind)
        {
            case 1:
                forItemId = DataManager.Instance.GetPlayerItemId(index);
                // The RMB price is truncated by the int cast, e.g. 6.5 shows as 6.
                int money = (int)Payment.Instance.GetPayConfigItem(forItemId, 1,DealPayReason.Buy).priceInRMB;
                textTip.text = string.Format("是否花费{0}元", money);
                diamondBuy.gameObject.SetActive(false);
                diamondIma.gameObject.SetActive(false);
                btnPrice.gameObject.SetActive(true);


                // An index outside 1–4 skips every branch, so the sprite and name keep whatever
                // the last setup showed.
                if (index==1)
                {
                    imgHead.sprite = spAoteman[index-1];
                    textBuy.text = "购买赛罗？";
                }
                else if (index==2)
                {
                    imgHead.sprite = spAoteman[index-1];
                    textBuy.text = "购买艾克斯.超越？";
                }
                else if (index == 3)
                {
                    imgHead.sprite = spAoteman[index-1];
                    textBuy.text = "购买欧布.闪电？";
                }
                else if (index == 4)
                {
                    imgHead.sprite = spAoteman[index-1];
                    textBuy.text = "购买迪迦.闪耀？";
                }
                this.action = new Action(() =>
                {
                    // The save arrays are indexed by index itself, while the sprite arrays use
                    // index-1.
                    DataManager.Instance._savePlayers[index].isHave = true;
                    DataManager.Instance._savePlayers[index].level = 1;
                    UIManager.mInstance.CloseUI(EnumUIType.PanelIsBuy);
                    DataManager.Instance.SetSaveData();
                })+action;
                btnPrice.text = string.Format("{0}元", money);
                break;
            case 2:
                forItemId = DataManager.Instance.GetPetItemId(index);

                // Cost type 1 is priced in diamonds and 2 in real money; any other value leaves
                // the price labels as they were.
                if (ConfigData.Instance().petConfigData[index][1].buyCostType == 1)
                {
                    // Diamond prices are already whole numbers, so no cast is needed here, unlike
                    // the RMB branches.
                    money = Payment.Instance.GetPayConfigItem(forItemId, 1, DealPayReason.Buy).priceInDiamond;
                    diamondBuy.gameObject.SetActive(true);
                    btnPrice.gameObject.SetActive(false);
                    diamondIma.gameObject.SetActive(true);
                    diamondBuyText.text = money.ToString();
                    textTip.text = string.Format("是否花费{0}", money);
                }
                else if (ConfigData.Instance().petConfigData[index][1].buyCostType == 2)
                {
                    money = (int)Payment.Instance.GetPayConfigItem(forItemId, 1, DealPayReason.Buy).priceInRMB;
                    diamondBuy.gameObject.SetActive(false);
                    diamondIma.gameObject.SetActive(false);
                    btnPrice.gameObject.SetActive(true);
                    textTip.text = string.Format("是否花费{0}元", money);
                    btnPrice.text = string.Format("{0}元", money);
                }


                // The names are set by independent ifs, but the sprite below is set for any index,
                // so index must lie within 1..spPet.Length.
                if (index == 1)
                {
                    textBuy.text = "购买圣兽谢帕顿？";
                }
                if (index == 2)
                {
                    textBuy.text = "购买海帕杰顿？";
                }
                if (index == 3)
                {
                    textBuy.text = "购买金古桥？";
                }
                imgHead.sprite = spPet[index-1];
                this.action = new Action(() =>
                {
                    DataManager.Instance._savePets[index].isHave = true;
                    DataManager.Instance._savePets[index].petLevel = 1;
                    UIManager.mInstance.CloseUI(EnumUIType.PanelIsBuy);
                    DataManager.Instance.SetSaveData();
                }) + action;
                break;
        }
        panelType = pType;
    }
    /// <summary>
    /// With isDisplay false the purchase starts at once and the panel closes without waiting for
    /// the user.
    /// </summary>
    public void SetBuy(int kind, int index, Action action,bool isDisplay, PanelType pType)
    {
        // Every setup goes through the private overload first, so texts and action are ready
        // before any immediate purchase.
        SetBuy(kind, index, action, pType);
        if (!isDisplay)
        {
            // BuyRole only starts the payment; the panel then closes while the payment runs, and
            // ownership is written later by the callback.
            BuyRole();
            OnclickCancel();
        }
    }
    void BuyRole()
    {
        // Pets not priced in real money are paid in diamonds; heroes and pets with cost type 2 go
        // through the payment flow.
        if (kind == 2 && ConfigData.Instance().petConfigData[index][1].buyCostType != 2)
        {

            // The cost comes from the same config call that SetBuy used for the label, so the
            // charged amount matches the displayed one.
            int cost = Payment.Instance.GetPayConfigItem(DataManager.Instance.GetPetItemId(index), 1, DealPayReason.Buy).priceInDiamond;
            // buyWithDiamonds is combined with action, so after a direct diamond buy action runs twice: once
            // inside and once as the appended delegate.
            Action buyWithDiamonds = new Action(() => 
            {
                Payment.Instance.UseItem(ItemIdEnum.ZuanShi, cost, DataManager.Instance.GetPetItemId(index));
                action.Invoke();
                UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
                UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(2, null, 1, index);
            })+action;
            // If diamonds are short, the top-up prompt gets the difference and runs buyWithDiamonds afterwards;
            // no retry limit applies here.
            if (cost>Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count)
            {
                // The prompt is given the missing amount, e.g. a cost of 300 with 120 diamonds
                // held asks for 180.
                UIManager.mInstance.OpenUI(EnumUIType.PanelTanChu);
                PanelTanChu panel = UIManager.mInstance.GetUIObject(EnumUIType.PanelTanChu).GetComponent<PanelTanChu>();
                panel.InitBuy((int)NumType.diamondBuy, cost - Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count, buyWithDiamonds);
            }
            else
            {
                buyWithDiamonds.Invoke();
            }
        }
        else
        {
            // Heroes, and pets with cost type 2, go through the real-money flow using forItemId
            // from SetBuy.
            Payment.Instance.StartBuyItem(forItemId, (PayResult payResult, int chargeId, int count) =>
            {
                // Any result other than Complete leaves the save data unchanged and shows no
                // result panel.
                if (payResult.code == PayResultCode.Complete)
                {
                    // action saves ownership and closes this panel before the result panel opens.
                    action();
                    UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
                    // kind is passed as the first Init argument, so a pet bought with real money
                    // opens the result panel the same way as the diamond path's 2.
                    UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().Init(kind, null, 1, index);
                }
            },true);
        }
    }
}
