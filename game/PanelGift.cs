/*
 * Drives a pop-up offer panel. Init picks a page from kind, and for kind 0 also a sub-page from
 * index; UpdateDisplay then writes the button labels from saved ownership flags. Start wires every
 * close and receive button to OnButtonClick, passing the button's array position. A receive click
 * either goes to Callback0 or Callback1, or starts a Payment.StartBuyItem purchase; on success
 * that purchase adds the giftDataConfig items, sets the matching DataManager flag, saves and
 * closes. Closing unpauses TimeScale and, when no callback handles it, CloseCheckMonth may offer
 * the bundle again. OnEnable and OnDisable push and pop this panel's close handler on
 * UIManager.PanelAction.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using LSDK;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inspector arrays must fit the fixed indices used below. gObjTan needs 4 entries, btnReceive
/// at least 8, btnClose at least 7, textButton 10 and vipAlreadys 2. OnButtonClick reads
/// btnClose[i] for every receive position and for 5, so btnClose must be at least as long as
/// btnReceive.
/// </summary>
public class PanelGift : MonoBehaviour
{
    /// <summary>
    /// One page per kind; Init activates only gObjGift[kind], so kind must be a valid index here.
    /// </summary>
    public GameObject[] gObjGift;
    /// <summary>
    /// Sub-pages of the kind 0 page: index n shows gObjTan[n - 1], so index 1 shows gObjTan[0] and
    /// index 4 shows gObjTan[3].
    /// </summary>
    public GameObject[] gObjTan;
    /// <summary>
    /// Each button's array position becomes the i in OnClickReceive, which picks the bundle; for
    /// example btnReceive[2] and btnReceive[6] both buy ItemIdEnum.BaiYinVIP.
    /// </summary>
    public Button[] btnReceive;
    /// <summary>
    /// Clicks here also carry their position, and OnButtonClick tests btnClose[i] before anything
    /// else; btnClose[6] is shown only for the kind 0 pages at index 3 or 4.
    /// </summary>
    public Button[] btnClose;
    /// <summary>
    /// Label per purchase button: kinds 0 to 5 use textButton[kind], kind 6 uses entries 6 and 7,
    /// kind 10 uses entry 8 and kind 12 uses entry 9.
    /// </summary>
    public Text[] textButton;
    /// <summary>
    /// Indexed by index: for kind 0 UpdateDisplay activates only objTextPass[index], so index 3
    /// shows objTextPass[3].
    /// </summary>
    public GameObject[] objTextPass;
    /// <summary>
    /// Extra receive button registered with the fixed argument 5, so it buys the same bundle as
    /// receive position 5.
    /// </summary>
    public GameObject btnReceiveOldJS;
    /// <summary>
    /// Extra close button, also registered with argument 5.
    /// </summary>
    public GameObject btnCloseOldJS;
    /// <summary>
    /// Kept equal to textButton[5] by UpdateDisplay for kind 5.
    /// </summary>
    public Text textButtonOblJS;

    /// <summary>
    /// After a successful VIP purchase its details are refreshed, but only while its GameObject is
    /// active.
    /// </summary>
    public DoubleVIPSet doubleVIPSet;
    /// <summary>
    /// Picks the page, the close path and the month offer. Only Init sets it, and it stays out of
    /// serialization, so no inspector value overrides it.
    /// </summary>
    [NonSerialized]
    public int kind;
    /// <summary>
    /// Sub-page or position within the kind 0 page, taken from the first Init parameter, or 0 when
    /// none is given; with index 0 the kind 0 receive button only logs and returns.
    /// </summary>
    private int index;
    /// <summary>
    /// Invoked on every close path; Init(kind, params) resets it to null.
    /// </summary>
    private Action action;
    /// <summary>
    /// When non-null it takes over every receive click with true and closes below kind 6 with
    /// false, so the built-in purchases and the month offer are skipped.
    /// </summary>
    private Action<bool> Callback0 = null;
    /// <summary>
    /// Consulted only by receive positions 4 and 7 and by closes of kind 6 and above, and in each
    /// case only when Callback0 is null.
    /// </summary>
    private Action<bool> Callback1 = null;
    // Set by the first close; the panel is destroyed when it closes, so later closes are ignored.
    private bool isClosing;
    /// <summary>
    /// Markers for the kind 6 page: entry 0 for BaiYinVIP and entry 1 for HuangJinVIP, each shown
    /// once that tier is owned.
    /// </summary>
    public GameObject[] vipAlreadys;
    /// <summary>
    /// Scratch list shared by all purchase callbacks; each one overwrites it with its
    /// giftDataConfig entry before granting and showing the items.
    /// </summary>
    List<itemGet> itemGetNews;
    /// <summary>
    /// Passed to DataManager.SetStartTeach the first time the kind 0, index 1 page opens.
    /// </summary>
    public TeachStep reward;
    /// <summary>
    /// Registers both button arrays with their positions as the click argument, then pauses the
    /// game; OnClickClose undoes the pause.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < btnClose.Length; i++)
        {
            // i is stored as the click parameter, and OnButtonClick reads it back from _params[0].
            EventTriggerListener.Get(btnClose[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
        }
        for (int i = 0; i < btnReceive.Length; i++)
        {
            EventTriggerListener.Get(btnReceive[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
        }

        // The two extra buttons pass 5, so OnButtonClick treats them as position 5 without giving
        // them their own array slot.
        EventTriggerListener.Get(btnReceiveOldJS).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, 5);
        EventTriggerListener.Get(btnCloseOldJS).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, 5);
        TimeScale.SetPause(true);
    }
    /// <summary>
    /// Matches the clicked object against the buttons at the position passed in, close checks
    /// first. Example: btnReceiveOldJS sends 5, so go is compared with btnClose[5], btnCloseOldJS
    /// and btnReceive[5] before it matches btnReceiveOldJS and calls OnClickReceive(5).
    /// </summary>
    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // A click with no argument falls back to position 0.
        int i = _params.Length == 0 ? 0 : (int)_params[0];
        if (go == btnClose[i].gameObject)
        {
            OnClickClose();
            return;
        }
        // The extra close button gets here once btnClose[5] fails to match.
        if (go == btnCloseOldJS)
        {
            OnClickClose();
            return;
        }
        if (go == btnReceive[i].gameObject)
        {
            OnClickReceive(i);
            return;
        }
        if (go == btnReceiveOldJS)
        {
            OnClickReceive(i);
            return;
        }
    }
    /// <summary>
    /// Starts one of three close paths by kind and index, then invokes action and refreshes
    /// whichever selection, weapon, skill and holy panels are open, so they show anything just
    /// granted.
    /// </summary>
    public void OnClickClose()
    {
        if (isClosing)
        {
            return;
        }
        isClosing = true;
        Logment.Instance.SetPageLog(false, "礼包界面", "返回按钮", UIManager.mInstance.beforePanelName);
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        // Undoes the pause set in Start.
        TimeScale.SetPause(false);
        //第1章的礼包
        if (kind == 0 && (index == 3 || index == 1))
        {
            // For the kind 0 pages at index 1 or 3 the panel is not closed here; the lambda
            // shrinks it and StartGoBackCapter loads the other scene and closes it afterwards. No
            // callback or month offer runs on this path.
            Tool.SetCoroutine(this, () =>
            {
                // DOScale to 0 over zero seconds hides the panel at once, and SetUpdate(true)
                // makes the tween ignore Unity's time scale.
                transform.DOScale(0, 0).SetUpdate(true);
                StartCoroutine(StartGoBackCapter());
            }, 0.5f);
        }
        else
        {
            // Kinds 6 and above run the close work within this call; lower kinds wrap the same
            // work in a lambda for Tool.SetCoroutine with 0.5. The action and panel refreshes
            // below run in this call either way.
            if (kind >= 6)
            {
                // Only one handler runs, told that nothing was bought: Callback0, else Callback1,
                // else the month offer.
                if (Callback0 != null)
                {
                    Callback0(false);
                }
                else if (Callback1 != null)
                {
                    Callback1(false);
                }
                else
                {
                    CloseCheckMonth();

                }
                // Whichever handler ran, the panel is closed here.
                UIManager.mInstance.CloseUI(EnumUIType.PanelGift);
            }
            else
            {
                Tool.SetCoroutine(this, () =>
                {
                    // Below kind 6 Callback1 is never consulted on close.
                    if (Callback0 != null)
                    {
                        Callback0(false);
                    }
                    else
                    {
                        CloseCheckMonth();
                    }
                    UIManager.mInstance.CloseUI(EnumUIType.PanelGift);
                }, 0.5f);
            }
        }
        // Runs on every close path, including the chapter return.
        if (action != null)
            action();

        // Each open panel is refreshed so newly granted items show; a panel that is not open is
        // skipped.
        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelSelectAoteman) != null)
            UIManager.mInstance.GetUIObject(EnumUIType.PanelSelectAoteman).GetComponent<PanelSelectAoteman>().UpdateDisplay();

        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelSelectPet) != null)
            UIManager.mInstance.GetUIObject(EnumUIType.PanelSelectPet).GetComponent<PanelSelectPet>().UpdateDisplay();

        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelWeapon) != null)
            UIManager.mInstance.GetUIObject(EnumUIType.PanelWeapon).GetComponent<PanelWeapon>().UpdateDisplay();

        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelSkill) != null)
            UIManager.mInstance.GetUIObject(EnumUIType.PanelSkill).GetComponent<PanelSkill>().UpdateShow();

        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelHoly) != null)
            UIManager.mInstance.GetUIObject(EnumUIType.PanelHoly).GetComponent<PanelHoly>().UpdateDisPlay();
    }
    /// <summary>
    /// Resolves a receive click by button position i; kind matters only through the callbacks Init
    /// stored. Each paid branch first returns when its bundle is already owned, then starts
    /// Payment.StartBuyItem. Only a SUCCESS result adds the items, sets the owned flag, shows the
    /// award, saves and, in most branches, closes.
    /// </summary>
    public void OnClickReceive(int i)
    {
        // With Callback0 set the whole switch is skipped and the caller decides what receiving
        // means.
        if (Callback0 != null)
        {
            Callback0(true);
        }
        else
        {
            switch (i)
            {
                case 0:
                    // Position 0 is the kind 0 page's button, so the sub-page index picks what it
                    // gives.
                    switch (index)
                    {
                        // Index 0 means Init got no parameter; returning here also skips the page
                        // log at the end.
                        case 0:
                            Debug.Log("礼包参数错误");
                            return;
                        case 1:
                            // Free reward: currency is added, the tutorial is ended and the level
                            // is marked over. Without isCGGift the panel closes, which for index 1
                            // takes the chapter-return path. With it, the panel switches to the
                            // index 3 page, and Init(0, 3) also clears action and both callbacks.
                            Payment.Instance.AddItem(ItemIdEnum.JinBi, 500);
                            Payment.Instance.AddItem(ItemIdEnum.ZuanShi, 25);
                            Payment.Instance.AddItem(ItemIdEnum.XingZhiChen, 5);
                            DataManager.Instance.SetEndTeach();
                            LevelManger.Instance.isGameOver = true;
                            if (!DataManager.Instance.isCGGift)
                            {
                                OnClickClose();
                            }
                            else
                            {
                                Init(0, 3);
                            }
                            break;
                        case 2:
                            // Grants pet 0, or 20 DianZiGeMoLaSuiPian when it is already owned,
                            // then moves on to the index 4 page.
                            foreach (var item in gObjTan)
                            {
                                item.SetActive(false);
                            }
                            gObjTan[3].SetActive(true);
                            if (DataManager.Instance._savePets[0].isHave)//电子哥斯拉
                            {
                                Payment.Instance.AddItem(ItemIdEnum.DianZiGeMoLaSuiPian, 20);
                            }
                            else
                            {
                                DataManager.Instance._savePets[0].isHave = true;
                            }
                            Init(0, 4);
                            break;
                        case 3://2          破斩礼包
                            // Returns when characters 0, 2, 3 and 4 are all owned; character 1 is
                            // not checked.
                            if (DataManager.Instance._savePlayers[0].isHave
                                && DataManager.Instance._savePlayers[2].isHave
                                && DataManager.Instance._savePlayers[3].isHave
                                && DataManager.Instance._savePlayers[4].isHave)
                            {
                                return;
                            }
                            // The reward runs inside the payment callback, so nothing is granted,
                            // saved or closed unless the result code is SUCCESS.
                            Payment.Instance.StartBuyItem(ItemIdEnum.QuanJueSeLiBao, (payResult, num, payType) =>
                            {
                                if (payResult.code == PayResultCode.SUCCESS)
                                {
                                    // giftDataConfig[2] lists this bundle's items; each is added
                                    // with its own cnt.
                                    itemGetNews = DataManager.Instance.giftDataConfig[2];
                                    for (int ij = 0; ij < itemGetNews.Count; ij++)
                                    {
                                        DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                                    }
                                    DataManager.Instance.isBuyQuanJueSeLiBao = true;
                                    DataManager.Instance.AwardGetShow(itemGetNews);
                                    DataManager.Instance.SetSaveData();
                                    // This page has index 3, so the close takes the chapter-return
                                    // path.
                                    OnClickClose();
                                }
                            }, true);
                            break;
                        case 4://4       哥斯拉
                            if (DataManager.Instance.isBuyAllPet())
                            {
                                return;
                            }

                            Payment.Instance.StartBuyItem(ItemIdEnum.ChongWuDaLiBao, (payResult, num, payType) =>
                            {
                                if (payResult.code == PayResultCode.SUCCESS)
                                {
                                    itemGetNews = DataManager.Instance.giftDataConfig[3];
                                    for (int ij = 0; ij < itemGetNews.Count; ij++)
                                    {
                                        DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                                    }
                                    DataManager.Instance.AwardGetShow(itemGetNews);
                                    DataManager.Instance.isAllPetBuy = true;
                                    DataManager.Instance.SetSaveData();
                                    // Index 4 is not a chapter-return index, so this close takes
                                    // the path for kinds below 6.
                                    OnClickClose();
                                }
                            }, true);
                            break;

                    }
                    break;
                // Positions 1 to 9 each map to one bundle and giftDataConfig entry: 1 uses entry
                // 4, 2 and 6 use 0, 3 uses 3, 4 and 7 use 1, 5 uses 2, 8 uses 5 and 9 uses 6.
                case 1://首充礼包
                    if (DataManager.Instance.hasCharge)
                    {
                        return;
                    }
                    Payment.Instance.StartBuyItem(ItemIdEnum.ShouChongLiBao, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[4];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.hasCharge = true;
                            DataManager.Instance.AwardGetShow(itemGetNews);
                            DataManager.Instance.SetSaveData();
                            // Labels are refreshed from the new flag before the close starts.
                            UpdateDisplay();
                            OnClickClose();
                        }
                    }, true);
                    break;
                // Positions 2 and 6 share this purchase, but only position 2 closes afterwards;
                // the kind 6 page stays open, and UpdateDisplay hides the bought tier's button so
                // the other tier is still offered.
                case 2://1                      白银会员
                case 6:
                    //白银会员
                    if (DataManager.Instance.isVipby)
                    {
                        return;
                    }
                    Payment.Instance.StartBuyItem(ItemIdEnum.BaiYinVIP, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[0];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.isVipby = true;
                            DataManager.Instance.AwardGetShow(DataManager.Instance.giftDataConfig[0]);
                            DataManager.Instance.SetSaveData();
                            UpdateDisplay();
                            if (doubleVIPSet.gameObject.activeSelf)
                            {
                                doubleVIPSet.ShowDetials();
                            }
                            if (i == 2)
                            {
                                OnClickClose();
                            }

                        }
                    }, true);
                    break;
                case 3://4                      哥斯拉
                    if (DataManager.Instance.isBuyAllPet())
                    {
                        return;
                    }
                    Payment.Instance.StartBuyItem(ItemIdEnum.ChongWuDaLiBao, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[3];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.AwardGetShow(itemGetNews);
                            DataManager.Instance.isAllPetBuy = true;
                            DataManager.Instance.SetSaveData();
                            UpdateDisplay();
                            OnClickClose();
                        }
                    }, true);
                    break;
                // Positions 4 and 7 pass the click to Callback1 when it is set, letting a caller
                // replace the HuangJinVIP purchase. Otherwise, as with 2 and 6, only position 4
                // closes afterwards.
                case 4://5                      黄金会员
                case 7:
                    if (Callback1 != null)
                    {
                        Callback1(true);
                    }
                    else
                    {
                        //黄金会员
                        if (DataManager.Instance.isVipzz)
                        {
                            return;
                        }
                        Payment.Instance.StartBuyItem(ItemIdEnum.HuangJinVIP, (payResult, num, payType) =>
                        {
                            if (payResult.code == PayResultCode.SUCCESS)
                            {
                                itemGetNews = DataManager.Instance.giftDataConfig[1];
                                for (int ij = 0; ij < itemGetNews.Count; ij++)
                                {
                                    DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                                }
                                DataManager.Instance.isVipzz = true;
                                DataManager.Instance.AwardGetShow(itemGetNews);
                                DataManager.Instance.SetSaveData();
                                UpdateDisplay();
                                if (doubleVIPSet.gameObject.activeSelf)
                                {
                                    doubleVIPSet.ShowDetials();
                                }
                                if (i == 4)
                                {
                                    OnClickClose();
                                }

                            }
                        }, true);
                    }
                    break;
                // Same bundle and ownership check as the index 3 page; the extra receive button
                // also lands here because it sends 5.
                case 5://2          破斩礼包
                    if (DataManager.Instance._savePlayers[0].isHave
                                && DataManager.Instance._savePlayers[2].isHave
                                && DataManager.Instance._savePlayers[3].isHave
                                && DataManager.Instance._savePlayers[4].isHave)
                    {
                        return;
                    }
                    Payment.Instance.StartBuyItem(ItemIdEnum.QuanJueSeLiBao, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[2];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.isBuyQuanJueSeLiBao = true;
                            DataManager.Instance.SetSaveData();
                            DataManager.Instance.AwardGetShow(itemGetNews);
                            UpdateDisplay();
                            OnClickClose();
                        }
                    }, true);
                    break;
                case 8:
                    // Gated by isBuyOnePercent alone.
                    if (DataManager.Instance.isBuyOnePercent)
                    {
                        return;
                    }
                    Payment.Instance.StartBuyItem(ItemIdEnum.OnePercentLiBao, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[5];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.AwardGetShow(itemGetNews);
                            DataManager.Instance.isBuyOnePercent = true;
                            DataManager.Instance.SetSaveData();
                            UpdateDisplay();
                            OnClickClose();
                        }
                    }, true);
                    break;
                case 9:
                    // Returns only when character 1, hallow 4 and that character's weapon 1 are
                    // all owned. Success sets no flag of its own, so these checks alone decide
                    // whether the bundle is offered again.
                    if (DataManager.Instance._savePlayers[1].isHave && DataManager.Instance._saveHallows[4].isHave && DataManager.Instance._savePlayers[1].saveWeapons[1].isHave)
                    {
                        return;
                    }
                    Payment.Instance.StartBuyItem(ItemIdEnum.SaiLuoGift, (result, num, payType) =>
                    {
                        if (result.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[6];
                            for (int j = 0; j < itemGetNews.Count; j++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[j].itemEnum, itemGetNews[j].cnt);
                            }
                            DataManager.Instance.AwardGetShow(itemGetNews);
                            DataManager.Instance.SetSaveData();
                            UpdateDisplay();
                            OnClickClose();
                        }
                    }, true);
                    break;

            }
        }
        // Runs in this call whatever the payment result; every early return above skips it.
        Logment.Instance.SetPageLog(false, "礼包界面", "购买按钮", UIManager.mInstance.beforePanelName);
    }
    /// <summary>
    /// Runs only when a close has no callback to take it. When a month gift exists, is not yet
    /// bought and the user is not special, the bundle for the current kind is offered again through
    /// Payment.CancelGiftMonthPage. Each case keeps the receive button's ownership check. Success
    /// grants the same giftDataConfig entry and saves; most cases also dispatch a BuyGiftEvent for
    /// that item.
    /// </summary>
    void CloseCheckMonth()
    {
        if (!LMonthGiftManager.GetHasMonthGift() || LMonthGiftManager.GetIsMonthGiftHasBuy() || DataManager.Instance.IsSpecialUser)
            return;
        // Switches on kind rather than button position, so the numbers differ from OnClickReceive:
        // kind 10 offers ItemIdEnum.OnePercentLiBao and kind 12 offers ItemIdEnum.SaiLuoGift.
        // Kinds 0, 7, 8, 9, 11 and any others offer nothing.
        switch (kind)
        {
            case 1:
                if (DataManager.Instance.hasCharge)
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.ShouChongLiBao, (payResult, num, payType) =>
                {
                    if (payResult.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[4];
                        for (int ij = 0; ij < itemGetNews.Count; ij++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                        }
                        DataManager.Instance.hasCharge = true;
                        DataManager.Instance.AwardGetShow(itemGetNews);
                        DataManager.Instance.SetSaveData();
                        // Other listeners learn of the purchase through this event, because the
                        // panel itself is already closing.
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.ShouChongLiBao));
                    }
                });
                break;
            case 2:
                //白银会员
                if (DataManager.Instance.isVipby)
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.BaiYinVIP, (payResult, num, payType) =>
                {
                    if (payResult.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[0];
                        for (int ij = 0; ij < itemGetNews.Count; ij++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                        }
                        DataManager.Instance.isVipby = true;
                        DataManager.Instance.AwardGetShow(DataManager.Instance.giftDataConfig[0]);
                        DataManager.Instance.SetSaveData();
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.BaiYinVIP));
                    }
                });
                break;
            case 3:
                //4                      哥斯拉
                if (DataManager.Instance.isBuyAllPet())
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.ChongWuDaLiBao, (payResult, num, payType) =>
                {
                    if (payResult.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[3];
                        for (int ij = 0; ij < itemGetNews.Count; ij++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                        }
                        DataManager.Instance.AwardGetShow(itemGetNews);
                        DataManager.Instance.isAllPetBuy = true;
                        DataManager.Instance.SetSaveData();
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.ChongWuDaLiBao));
                    }
                });
                break;
            case 4:
                //黄金会员
                if (DataManager.Instance.isVipzz)
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.HuangJinVIP, (payResult, num, payType) =>
                {
                    if (payResult.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[1];
                        for (int ij = 0; ij < itemGetNews.Count; ij++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                        }
                        DataManager.Instance.isVipzz = true;
                        DataManager.Instance.AwardGetShow(itemGetNews);
                        DataManager.Instance.SetSaveData();
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.HuangJinVIP));
                    }
                });
                break;
            case 5:
                if (DataManager.Instance._savePlayers[0].isHave
                                && DataManager.Instance._savePlayers[2].isHave
                                && DataManager.Instance._savePlayers[3].isHave
                                && DataManager.Instance._savePlayers[4].isHave)
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.QuanJueSeLiBao, (payResult, num, payType) =>
                {
                    if (payResult.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[2];
                        for (int ij = 0; ij < itemGetNews.Count; ij++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                        }
                        DataManager.Instance.isBuyQuanJueSeLiBao = true;
                        DataManager.Instance.SetSaveData();
                        DataManager.Instance.AwardGetShow(itemGetNews);
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.QuanJueSeLiBao));
                    }
                });
                break;
            // The two-tier page offers at most one tier: HuangJinVIP when it is not owned, else
            // BaiYinVIP when it is not owned, else nothing.
            case 6:
                //6 & 7
                if (!DataManager.Instance.isVipzz)
                {
                    Payment.Instance.CancelGiftMonthPage(ItemIdEnum.HuangJinVIP, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[1];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.isVipzz = true;
                            DataManager.Instance.AwardGetShow(itemGetNews);
                            DataManager.Instance.SetSaveData();

                        }
                    });
                }
                else if (!DataManager.Instance.isVipby)
                {
                    Payment.Instance.CancelGiftMonthPage(ItemIdEnum.BaiYinVIP, (payResult, num, payType) =>
                    {
                        if (payResult.code == PayResultCode.SUCCESS)
                        {
                            itemGetNews = DataManager.Instance.giftDataConfig[0];
                            for (int ij = 0; ij < itemGetNews.Count; ij++)
                            {
                                DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                            }
                            DataManager.Instance.isVipby = true;
                            DataManager.Instance.AwardGetShow(DataManager.Instance.giftDataConfig[0]);
                            DataManager.Instance.SetSaveData();

                        }
                    });
                }
                break;
            case 10:
                if (DataManager.Instance.isBuyOnePercent)
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.OnePercentLiBao, (payResult, num, payType) =>
                {
                    if (payResult.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[5];
                        for (int ij = 0; ij < itemGetNews.Count; ij++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[ij].itemEnum, itemGetNews[ij].cnt);
                        }
                        DataManager.Instance.AwardGetShow(itemGetNews);
                        DataManager.Instance.isBuyOnePercent = true;
                        DataManager.Instance.SetSaveData();
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.OnePercentLiBao));
                    }
                });
                break;
            case 12:
                if (DataManager.Instance._savePlayers[1].isHave && DataManager.Instance._saveHallows[4].isHave && DataManager.Instance._savePlayers[1].saveWeapons[1].isHave)
                {
                    return;
                }
                Payment.Instance.CancelGiftMonthPage(ItemIdEnum.SaiLuoGift, (result, num, payType) =>
                {
                    if (result.code == PayResultCode.SUCCESS)
                    {
                        itemGetNews = DataManager.Instance.giftDataConfig[6];
                        for (int j = 0; j < itemGetNews.Count; j++)
                        {
                            DataManager.Instance.AddGameItem(itemGetNews[j].itemEnum, itemGetNews[j].cnt);
                        }
                        DataManager.Instance.AwardGetShow(itemGetNews);
                        DataManager.Instance.SetSaveData();
                        LGameEventDispatcher.dispatcherEvent(this, new BuyGiftEvent(ItemIdEnum.SaiLuoGift));
                    }
                });
                break;
        }
    }
    /// <summary>
    /// Shortcut that leaves action and both callbacks null; the panel uses it to switch its own
    /// kind 0 page.
    /// </summary>
    public void Init(int kind, params object[] _params)
    {
        Init(kind, null, null, null, _params);
    }
    /// <summary>
    /// Stores kind and the callbacks, shows only gObjGift[kind] and reads index from the first
    /// extra parameter, or 0 when there is none. For kind 0 it also shows the matching gObjTan
    /// sub-page, then refreshes the labels. The first parameter must be an int, since it is cast
    /// directly.
    /// </summary>
    public void Init(int kind, Action action, Action<bool> callback0, Action<bool> callback1, params object[] _params)
    {
        this.kind = kind;
        this.action = action;
        Callback0 = callback0;
        Callback1 = callback1;
        foreach (var item in gObjGift)
        {
            item.SetActive(false);
        }
        gObjGift[kind].SetActive(true);
        // Example: Init(0, 3) gives index 3, which shows gObjTan[2]; Init(5) gives index 0.
        index = _params.Length == 0 ? 0 : (int)_params[0];
        if (kind == 0)
        {
            switch (index)
            {
                case 1://夺天机会成功购买时弹出礼包
                    foreach (var item in gObjTan)
                    {
                        item.SetActive(false);
                    }
                    gObjTan[0].SetActive(true);
                    // The tutorial setup runs only the first time this page opens; isPassStartCG
                    // is saved, so later openings skip it.
                    if (!DataManager.Instance.isPassStartCG)
                    {
                        DataManager.Instance.SetStartTeach(reward);
                        DataManager.Instance.isPassStartCG = true;
                        DataManager.Instance.selectChapterI = 0;
                        DataManager.Instance.SetSaveData();
                    }
                    break;
                case 2://2个礼包
                    foreach (var item in gObjTan)
                    {
                        item.SetActive(false);
                    }
                    gObjTan[1].SetActive(true);
                    break;
                case 3://3个礼包
                    foreach (var item in gObjTan)
                    {
                        item.SetActive(false);
                    }
                    gObjTan[2].SetActive(true);
                    break;
                case 4:
                    //4个礼包
                    foreach (var item in gObjTan)
                    {
                        item.SetActive(false);
                    }
                    gObjTan[3].SetActive(true);
                    break;
            }
        }
        UpdateDisplay();
    }
    /// <summary>
    /// Hides every kind page, the current one included.
    /// </summary>
    public void CloseAllPage()
    {
        foreach (var item in gObjGift)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the pages, shows the loading panel and waits for its StartLoadScene("Clear")
    /// coroutine. Only then does it close this panel and the loading panel and open
    /// PanelSelectAoteman with its background track. Until the load ends, the gift panel stays open
    /// at scale zero.
    /// </summary>
    IEnumerator StartGoBackCapter()
    {
        CloseAllPage();
        UIManager.mInstance.OpenUI(EnumUIType.PanelLoading);
        // Pooled resources and pooled UI are hidden before the scene load starts.
        ResourcePool.Instance.SetHideAll();
        DataManager.Instance.UIPool.SetHideAll();
        // Yielding on the nested coroutine holds the steps below until the load coroutine ends.
        yield return StartCoroutine(UIManager.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        UIManager.mInstance.CloseUI(EnumUIType.PanelGift);
        // The loading panel is closed only if it is still present after the load.
        if (UIManager.mInstance.GetUIObject(EnumUIType.PanelLoading))
        {
            UIManager.mInstance.CloseUI(EnumUIType.PanelLoading);
        }
        UIManager.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
        SoundManager.self.SetPlayBgAC(SoundManager.self.bg_miracal);
    }
    /// <summary>
    /// Writes button labels and markers for the current kind from the saved ownership flags; kinds
    /// 7 to 9, 11 and any kind above 12 change nothing.
    /// </summary>
    private void UpdateDisplay()
    {
        switch (kind)
        {
            case 0:
                //1第一章普通礼包，2第一章史诗礼包，3破斩礼包
                switch (index)
                {
                    case 1:
                    case 2:
                        //第一章普通礼包，第一章史诗礼包
                        textButton[0].text = "领 取";
                        btnClose[6].gameObject.SetActive(false);
                        break;
                    case 3://第一章破斩礼包
                        textButton[0].text = "30元购买";
                        btnClose[6].gameObject.SetActive(true);
                        break;
                    case 4://主角礼包
                        textButton[0].text = "20元购买";
                        btnClose[6].gameObject.SetActive(true);
                        break;
                }
                // Leaves exactly one objTextPass entry active when index is within the array, and
                // none otherwise.
                for (int i = 0; i < objTextPass.Length; i++)
                {
                    objTextPass[i].SetActive(false);
                    if (i == index)
                    {
                        objTextPass[i].SetActive(true);
                    }
                }
                break;
            case 1://首充礼包
                if (DataManager.Instance.hasCharge)
                {
                    textButton[1].text = "已购买";
                }
                else
                {
                    textButton[1].text = "0.1元购买";
                }
                break;
            case 2://白银会员
                if (DataManager.Instance.isVipby)
                {
                    textButton[2].text = "已购买";
                }
                else
                {
                    textButton[2].text = "10元购买";
                }
                break;
            case 3://哥斯拉礼包
                // Counts as bought only when pets 0, 1 and 2 are all owned.
                if (DataManager.Instance._savePets[0].isHave
                    && DataManager.Instance._savePets[1].isHave
                    && DataManager.Instance._savePets[2].isHave)
                {
                    textButton[3].text = "已购买";
                }
                else
                {
                    textButton[3].text = "20元购买";
                }
                break;
            case 4://黄金会员
                if (DataManager.Instance.isVipzz)
                {
                    textButton[4].text = "已购买";
                }
                else
                {
                    textButton[4].text = "30元购买";
                }
                break;
            case 5://破斩礼包
                // Both labels use the same check as the purchase gate at positions 5 and 3 of
                // index: characters 0, 2, 3 and 4.
                if (DataManager.Instance._savePlayers[0].isHave
                    && DataManager.Instance._savePlayers[2].isHave
                    && DataManager.Instance._savePlayers[3].isHave
                    && DataManager.Instance._savePlayers[4].isHave)
                {
                    textButton[5].text = "已购买";
                    textButtonOblJS.text = "已购买";
                }
                else
                {
                    textButton[5].text = "30元购买";
                    textButtonOblJS.text = "30元购买";
                }
                break;
            // Both VIP tiers share this page: each owned tier shows its vipAlreadys marker and
            // hides its receive button, so buying through position 6 or 7 leaves only the other
            // tier on offer.
            case 6:
                if (DataManager.Instance.isVipby)
                {
                    vipAlreadys[0].SetActive(true);
                    btnReceive[6].gameObject.SetActive(false);
                    textButton[6].text = "已购买";
                }
                else
                {
                    vipAlreadys[0].SetActive(false);
                    btnReceive[6].gameObject.SetActive(true);
                    textButton[6].text = "10元购买";

                }
                if (DataManager.Instance.isVipzz)
                {
                    vipAlreadys[1].SetActive(true);
                    btnReceive[7].gameObject.SetActive(false);
                    textButton[7].text = "已购买";
                }
                else
                {
                    vipAlreadys[1].SetActive(false);
                    btnReceive[7].gameObject.SetActive(true);
                    textButton[7].text = "30元购买";
                }
                break;
            case 10:
                if (DataManager.Instance.isBuyOnePercent)
                {
                    textButton[8].text = "已购买";
                }
                else
                {
                    textButton[8].text = "0.01元购买";
                }
                break;
            case 12:
                if (DataManager.Instance._savePlayers[1].isHave && DataManager.Instance._saveHallows[4].isHave && DataManager.Instance._savePlayers[1].saveWeapons[1].isHave)
                {
                    textButton[9].text = "已购买";
                }
                else
                {
                    textButton[9].text = "30元购买";
                }
                break;
        }
    }
    /// <summary>
    /// Hides the pet on the selection screen while this panel is up, when both SelectManager and
    /// PanelSelectPet exist, and pushes a close handler onto UIManager.PanelAction.
    /// </summary>
    void OnEnable()
    {
        if (SelectManager.self != null && UIManager.mInstance.GetUIObject(EnumUIType.PanelSelectPet) != null)
            SelectManager.self.ClosePet();

        // The handler calls OnClickClose, whose isClosing check makes a repeat call return at
        // once.
        UIManager.mInstance.PanelAction.Add(() => { OnClickClose(); });
    }
    /// <summary>
    /// Undoes OnEnable: shows the pet again and pops the last PanelAction entry. That entry is this
    /// panel's handler as long as entries are added and removed in stack order; the Count check
    /// avoids removing from an empty list.
    /// </summary>
    void OnDisable()
    {
        if (SelectManager.self != null && UIManager.mInstance.GetUIObject(EnumUIType.PanelSelectPet) != null)
            SelectManager.self.ShowPet();

        if (UIManager.mInstance.PanelAction.Count >= 1)
            UIManager.mInstance.PanelAction.RemoveAt(UIManager.mInstance.PanelAction.Count - 1);
    }
}
