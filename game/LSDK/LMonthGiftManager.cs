using System;
using System.Collections.Generic;
using UnityEngine;

namespace LSDK
{
    /// <summary>
    /// 包月类型 (CU and UnicomVipHigh are one value)
    /// </summary>
    public enum MonthGiftTypeEnum
    {
        None,
        CM,
        UnicomVipHigh,
        CU = UnicomVipHigh,
    }

    /// <summary>
    /// 包月状态: not bought, bought and today's award not taken, today's award taken
    /// </summary>
    public enum MonthGiftStatusType
    {
        MONTHGIFTNOTBUY,
        MONTHGIFTNOTGET,
        MONTHGIFTGETOVER,
    }

    /// <summary>
    /// 包月礼包: exists on the China Mobile and China Unicom channels. Buying it grants the
    /// first-day award; after that one award a day is claimed from the month page. The awards are
    /// InitSet's coin/diamond/strength (Unicom: the ...ForCU entries of the price tier).
    /// </summary>
    public static class LMonthGiftManager
    {
        const string BuyTypeKey = "lmonth_buy_price_type";
        const string LastGetKey = "lmonth_last_get_date";

        /// <summary>服务器验证的VIP状态 (2 = 已过期)</summary>
        public static int VIPStatusFromServer = -1;

        public static MonthGiftTypeEnum MonthGiftType
        {
            get
            {
                if (LChannelID.IsCU)
                {
                    return MonthGiftTypeEnum.UnicomVipHigh;
                }
                return LChannelID.IsCM || LChannelID.IsCMMM ? MonthGiftTypeEnum.CM : MonthGiftTypeEnum.None;
            }
        }

        /// <summary>联通包月价位 0..2 (VIP, 金牌, 铂金), from the config's monthGift.priceUse</summary>
        public static int MonthGiftPriceUse
        {
            get { return Mathf.Clamp(ConfigInt("priceUse", 0), 0, 2); }
        }

        /// <summary>Lowest price of a purchase that offers the month gift (monthGift.showMoney)</summary>
        public static float ShowMoney
        {
            get { return ConfigInt("showMoney", 10); }
        }

        /// <summary>已购买的包月价位, -1 = 未购买</summary>
        public static int AlreadyBuyMontyGiftPriceType
        {
            get { return LPlayerUtils.GetInt(BuyTypeKey, -1); }
            set { LPlayerUtils.Save(BuyTypeKey, value); }
        }

        public static bool GetHasMonthGift()
        {
            return MonthGiftType != MonthGiftTypeEnum.None;
        }

        public static bool GetIsMonthGiftHasBuy()
        {
            return GetHasMonthGift() && AlreadyBuyMontyGiftPriceType >= 0;
        }

        public static MonthGiftStatusType MonthGiftStatus
        {
            get
            {
                if (!GetIsMonthGiftHasBuy())
                {
                    return MonthGiftStatusType.MONTHGIFTNOTBUY;
                }
                return LPlayerUtils.GetString(LastGetKey, string.Empty) == Today ? MonthGiftStatusType.MONTHGIFTGETOVER : MonthGiftStatusType.MONTHGIFTNOTGET;
            }
        }

        /// <summary>
        /// The month page's button: buys the month gift, or claims today's award, or says it is taken.
        /// </summary>
        public static void OnBuyMonthGiftButtonClick()
        {
            switch (MonthGiftStatus)
            {
                case MonthGiftStatusType.MONTHGIFTNOTBUY:
                    BuyMonthGift((bool paid) => RefreshUI());
                    break;
                case MonthGiftStatusType.MONTHGIFTNOTGET:
                    GiveAward(false);
                    RefreshUI();
                    break;
                default:
                    DataManager.Instance.panelShowTips.ShowWordTips("今日已领取");
                    break;
            }
        }

        /// <summary>
        /// Opens the month page offering pay's item as the month gift's free gift. Accept buys the
        /// month gift (success grants the item too). Decline, or a failed month charge the player
        /// then agrees to replace by the original charge, runs buyOriginal; without it the answer is
        /// Cancel / Failed.
        /// </summary>
        internal static void OfferWithMonthGift(LPayItem pay, Action<PayResult, int, int> onResult, Action buyOriginal)
        {
            LChargeItem ori = LPaymentConfigManager.GetCharge(pay.chargeId);
            Action<bool> onAnswer = (bool accepted) =>
            {
                if (!accepted)
                {
                    if (buyOriginal != null)
                    {
                        buyOriginal();
                    }
                    else
                    {
                        LPayment.Report(onResult, PayResultCode.Cancel, pay.chargeId, pay.count, false);
                    }
                    return;
                }
                BuyMonthGift((bool paid) =>
                {
                    if (paid)
                    {
                        UIManager.mInstance.CloseUI(EnumUIType.PanelNewSecondGiftPanel);
                        LItemManager.Instance.AddItem(pay.itemId, pay.count);
                        LPayment.Report(onResult, PayResultCode.Success, pay.chargeId, pay.count, true);
                    }
                    else if (buyOriginal != null)
                    {
                        UIManager.mInstance.OpenUI(EnumUIType.PanelMonthTips);
                        UIManager.mInstance.GetUIObject(EnumUIType.PanelMonthTips).GetComponent<PanelMonthTips>().Init(new MonthGiftCallOriChargeParam(MonthCharge, ori, (bool yes) =>
                        {
                            if (yes)
                            {
                                buyOriginal();
                            }
                            else
                            {
                                LPayment.Report(onResult, PayResultCode.Cancel, pay.chargeId, pay.count, false);
                            }
                        }));
                    }
                    else
                    {
                        LPayment.Report(onResult, PayResultCode.Failed, pay.chargeId, pay.count, false);
                    }
                });
            };
            UIManager.mInstance.OpenUI(EnumUIType.PanelNewSecondGiftPanel);
            UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>().Init(new MonthGiftCallbackParam(ori.name, onAnswer));
        }

        /// <summary>包月计费点 of this channel and price tier</summary>
        static LChargeItem MonthCharge
        {
            get
            {
                ItemIdEnum item = ItemIdEnum.MonthForCM;
                if (MonthGiftType == MonthGiftTypeEnum.UnicomVipHigh)
                {
                    item = MonthGiftPriceUse == 0 ? ItemIdEnum.MonthForCUVIP : MonthGiftPriceUse == 1 ? ItemIdEnum.MonthForCUJinPai : ItemIdEnum.MonthForCUBoJin;
                }
                LPayItem pay = LPaymentConfigManager.GetPayConfigItem((int)item, 1, DealPayReason.Buy, false);
                return pay == null ? null : LPaymentConfigManager.GetCharge(pay.chargeId);
            }
        }

        /// <summary>
        /// Charges the month gift (the month page is its own confirmation); paid -> bought, first-day award.
        /// </summary>
        internal static void BuyMonthGift(Action<bool> done)
        {
            LChargeItem charge = MonthCharge;
            if (charge == null || GetIsMonthGiftHasBuy())
            {
                done(false);
                return;
            }
            LPayment.Instance.Charge(charge, false, (PayResultCode code) =>
            {
                bool paid = code == PayResultCode.Success;
                if (paid)
                {
                    AlreadyBuyMontyGiftPriceType = MonthGiftPriceUse;
                    VIPStatusFromServer = -1;
                    GiveAward(true);
                }
                done(paid);
            });
        }

        static void GiveAward(bool firstDay)
        {
            LPlayerUtils.Save(LastGetKey, Today);
            InitSet set = InitSet.instance;
            if (set == null)
            {
                return;
            }
            bool cu = MonthGiftType == MonthGiftTypeEnum.UnicomVipHigh;
            AwardNum[] awards = new AwardNum[]
            {
                cu ? set.coinsForCU[MonthGiftPriceUse] : set.coin,
                cu ? set.diamondsForCU[MonthGiftPriceUse] : set.diamond,
                cu ? set.strengthsForCU[MonthGiftPriceUse] : set.strength,
            };
            int[] nums = new int[3];
            for (int i = 0; i < 3; i++)
            {
                nums[i] = firstDay ? awards[i].firstDayNum : awards[i].otherDayNum;
            }
            LItemManager.Instance.AddItem((int)ItemIdEnum.JinBi, nums[0]);
            LItemManager.Instance.AddItem((int)ItemIdEnum.ZuanShi, nums[1]);
            if (EnargyManager.self != null)
            {
                EnargyManager.self.AddEnargy(nums[2]);
            }
            DataManager.Instance.SetSaveData();
            DataManager.Instance.panelShowTips.ShowWordTips(string.Format("恭喜获得{0}金币、{1}钻石、{2}体力", nums[0], nums[1], nums[2]));
        }

        static void RefreshUI()
        {
            GameObject page = UIManager.mInstance.GetUIObject(EnumUIType.MonthlyPackage);
            if (page != null)
            {
                page.GetComponent<MonthlyPackage>().ShowBtn();
            }
            DataManager.Instance.CallMonthDel();
        }

        static string Today
        {
            get { return DateTime.Now.ToString("yyyyMMdd"); }
        }

        static int ConfigInt(string key, int defaultValue)
        {
            Dictionary<string, object> month = LPaymentConfigManager.GetConfigObject("monthGift");
            return month.ContainsKey(key) ? Convert.ToInt32(month[key]) : defaultValue;
        }
    }
}
