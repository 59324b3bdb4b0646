using System;
using System.Collections.Generic;
using UnityEngine;

namespace LSDK
{
    /// <summary>
    /// SDK支付: finds the pay point, lets the game's listener start it and show its confirm panel,
    /// charges through the billing SDK (paySDK), grants the bought items and keeps the pay totals.
    /// Callbacks get (result, chargeId, count).
    /// </summary>
    public class LPayment
    {
        const string TodayKey = "lpay_today_pay";
        const string TodayDateKey = "lpay_today_date";
        const string TotalKey = "lpay_total_pay";
        const string TimesKey = "lpay_success_times";

        static LPayment mInstance;
        public static LPayment Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LPayment();
                }
                return mInstance;
            }
        }

        /// <summary>运营商计费SDK</summary>
        public PaySDK paySDK = new PaySDK();

        LOnStartPayListener onStartPayListener;

        public void SetOnStartPayListener(LOnStartPayListener listener)
        {
            onStartPayListener = listener;
        }

        /// <summary>今日充值(元), 0 again on a new day</summary>
        public float TodayPay
        {
            get
            {
                return LPlayerUtils.GetString(TodayDateKey, string.Empty) == DateTime.Now.ToString("yyyyMMdd") ? LPlayerUtils.GetFloat(TodayKey, 0f) : 0f;
            }
        }

        /// <summary>总充值(元)</summary>
        public float TotalPay
        {
            get { return LPlayerUtils.GetFloat(TotalKey, 0f); }
        }

        public int GetPaySuccessTimes(int chargeId)
        {
            int times;
            return LoadTimes().TryGetValue(chargeId, out times) ? times : 0;
        }

        /// <summary>
        /// Whether a purchase of this price should offer the month gift (there is one, it is not
        /// bought, and the price reaches the config's monthGift.showMoney).
        /// </summary>
        public bool IsNeedShowMonthGiftUI(float money)
        {
            return LMonthGiftManager.GetHasMonthGift() && !LMonthGiftManager.GetIsMonthGiftHasBuy() && money >= LMonthGiftManager.ShowMoney;
        }

        /// <summary>
        /// Buys count of the item through its charge point; on success the items are added to
        /// LItemManager. With checkMonth the month gift is offered first where it applies.
        /// </summary>
        public void StartBuyItem(int itemId, int count, Action<PayResult, int, int> onResult, LogData log, bool isShowTip, bool checkMonth)
        {
            LPayItem pay = LPaymentConfigManager.GetPayConfigItem(itemId, count, DealPayReason.Buy, true);
            LChargeItem charge = pay == null ? null : LPaymentConfigManager.GetCharge(pay.chargeId);
            if (charge == null)
            {
                Report(onResult, PayResultCode.NoConfig, pay == null ? 0 : pay.chargeId, count, isShowTip);
                return;
            }
            if (itemId >= (int)ItemIdEnum.MonthForCUVIP && itemId <= (int)ItemIdEnum.MonthForCM)
            {
                // 包月道具 (the shop's month tile) is bought as the month gift.
                LMonthGiftManager.BuyMonthGift((bool paid) => Report(onResult, paid ? PayResultCode.Success : PayResultCode.Failed, pay.chargeId, count, isShowTip));
                return;
            }
            if (checkMonth && IsNeedShowMonthGiftUI(charge.money))
            {
                LMonthGiftManager.OfferWithMonthGift(pay, onResult, () => StartBuyCharge(pay.chargeId, onResult, pay, log, isShowTip));
                return;
            }
            StartBuyCharge(pay.chargeId, onResult, pay, log, isShowTip);
        }

        /// <summary>
        /// Charges one charge point; payItem (may be null) is what the charge buys and is granted on
        /// success.
        /// </summary>
        public void StartBuyCharge(int chargeId, Action<PayResult, int, int> onResult, LPayItem payItem, LogData log, bool isShowTip)
        {
            LChargeItem charge = LPaymentConfigManager.GetCharge(chargeId);
            int count = payItem == null ? 1 : payItem.count;
            if (charge == null)
            {
                Report(onResult, PayResultCode.NoConfig, chargeId, count, isShowTip);
                return;
            }
            LLog.d(string.Format("StartBuyCharge {0} {1}元 log:{2}", chargeId, charge.money, log));
            Charge(charge, true, (PayResultCode code) =>
            {
                if (code == PayResultCode.Success && payItem != null)
                {
                    LItemManager.Instance.AddItem(payItem.itemId, payItem.count);
                }
                Report(onResult, code, chargeId, count, isShowTip);
            });
        }

        /// <summary>
        /// Called when the player closes a gift page without buying: offers the month gift with the
        /// item as its free gift. Success means the month gift was bought and the item granted.
        /// </summary>
        public void CancelGiftMonthPage(int itemId, int count, Action<PayResult, int, int> onResult, LogData log)
        {
            LPayItem pay = LPaymentConfigManager.GetPayConfigItem(itemId, count, DealPayReason.Buy, true);
            if (pay == null || LPaymentConfigManager.GetCharge(pay.chargeId) == null || !LMonthGiftManager.GetHasMonthGift() || LMonthGiftManager.GetIsMonthGiftHasBuy())
            {
                Report(onResult, PayResultCode.Cancel, pay == null ? 0 : pay.chargeId, count, false);
                return;
            }
            LMonthGiftManager.OfferWithMonthGift(pay, onResult, null);
        }

        /// <summary>
        /// The charge flow: the listener's OnStart, then (askGift) its confirm panel through
        /// OnShowGift, then billing. done gets Success, Failed (unpaid) or Cancel, once.
        /// </summary>
        internal void Charge(LChargeItem charge, bool askGift, Action<PayResultCode> done)
        {
            Action<PayResultCode> finish = (PayResultCode code) =>
            {
                if (code == PayResultCode.Success)
                {
                    RecordPay(charge);
                }
                done(code);
            };
            Action bill = () => paySDK.Pay(charge.id, charge.money, charge.name, (bool paid) => finish(paid ? PayResultCode.Success : PayResultCode.Failed));
            // The confirm panel may answer again (accept, then close): the charge takes the first answer only.
            bool answered = false;
            Action<bool> confirm = (bool accepted) =>
            {
                if (answered)
                {
                    return;
                }
                answered = true;
                if (accepted)
                {
                    bill();
                }
                else
                {
                    finish(PayResultCode.Cancel);
                }
            };
            Action<bool, bool> start = (bool doPay, bool showGift) =>
            {
                if (!doPay)
                {
                    finish(PayResultCode.Cancel);
                }
                else if (!showGift || onStartPayListener == null || !onStartPayListener.OnShowGift(charge.id, charge.name, charge.desc, confirm))
                {
                    bill();
                }
            };
            if (onStartPayListener == null || !onStartPayListener.OnStart(charge.id, start))
            {
                start(true, askGift);
            }
        }

        void RecordPay(LChargeItem charge)
        {
            LPlayerUtils.Save(TodayKey, TodayPay + charge.money);
            LPlayerUtils.Save(TodayDateKey, DateTime.Now.ToString("yyyyMMdd"));
            LPlayerUtils.Save(TotalKey, TotalPay + charge.money);
            Dictionary<int, int> times = LoadTimes();
            times[charge.id] = GetPaySuccessTimes(charge.id) + 1;
            List<string> parts = new List<string>();
            foreach (KeyValuePair<int, int> pair in times)
            {
                parts.Add(pair.Key + "_" + pair.Value);
            }
            LPlayerUtils.Save(TimesKey, string.Join(",", parts.ToArray()));
        }

        Dictionary<int, int> LoadTimes()
        {
            Dictionary<int, int> times = new Dictionary<int, int>();
            foreach (string entry in LPlayerUtils.GetString(TimesKey, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('_');
                int id, n;
                if (parts.Length == 2 && int.TryParse(parts[0], out id) && int.TryParse(parts[1], out n))
                {
                    times[id] = n;
                }
            }
            return times;
        }

        internal static void Report(Action<PayResult, int, int> onResult, PayResultCode code, int chargeId, int count, bool isShowTip)
        {
            if (isShowTip || code != PayResultCode.Success)
            {
                Debug.Log(string.Format("计费点{0}: {1}", chargeId, code == PayResultCode.Success ? "支付成功" : code == PayResultCode.Cancel ? "支付取消" : "支付失败(" + code + ")"));
            }
            if (onResult != null)
            {
                onResult(new PayResult(code), chargeId, count);
            }
        }
    }
}
