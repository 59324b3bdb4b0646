/*
 * Grants rewards for pending payment orders. MissionOrders stores the order JSON, and a later
 * ProcessMissionOrder call parses it as an object. Each key is taken as a charge id and routed
 * through MakeUpWithChargeId, which adds currency, gift bundles, single items, a max-upgrade or
 * first-day awards and shows a tip. The stored string is cleared after processing, so each stored
 * batch is granted once; only the keys are read, never the values.
 */
using LSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 游戏中所有订单的处理
/// </summary>
public class MissionOrderCensor : MonoBehaviour {

    /// <summary>
    /// 通过付款获取到的钻石和金币
    /// </summary>
    public int[] getCurrencyNum;

    /// <summary>
    /// Holds the pending order JSON between MissionOrders and ProcessMissionOrder; empty means
    /// nothing is pending.
    /// </summary>
    string orderSave = string.Empty;

    void Awake()
    {
        orderSave = string.Empty;
    }

    /// <summary>
    /// 当游戏初始化消息订单完成的时候会进行调用
    /// </summary>
    /// <param name="value"></param>
    public void MissionOrders(string value)
    {
        // A null or empty value leaves any earlier pending orders in place.
        if (string.IsNullOrEmpty(value))
            return;
        orderSave = value;
    }

    /// <summary>
    /// 订单处理系统
    /// </summary>
    public void ProcessMissionOrder()
    {
        if (string.IsNullOrEmpty(orderSave))
            return;        
        JsonData jd = JsonMapper.ToObject(orderSave);
        System.Collections.IDictionary idt = jd;
        foreach (string key in idt.Keys)
        {
            // int.Parse throws on a key that is not numeric, which stops the loop before orderSave
            // is cleared.
            MakeUpWithChargeId(int.Parse(key));
        }
        orderSave = string.Empty;
    }

    /// <summary>
    /// Scans every ItemIdEnum value for a pay config (count 1, Buy) whose chargeId matches,
    /// returning the first match; TiLi is returned when none matches.
    /// </summary>
    ItemIdEnum GetItemId(int chargeId)
    {
        LPayItem lp = null;
        foreach (ItemIdEnum itemid in System.Enum.GetValues(typeof(ItemIdEnum)))
        {
            lp = Payment.Instance.GetPayConfigItem(itemid, 1, DealPayReason.Buy, false);
            if (lp != null && lp.chargeId == chargeId)
            {

                return itemid;
            }
        }
        return ItemIdEnum.TiLi;
    }

    void MakeUpWithChargeId(int chargeId)
    {
        // The charge config is fetched for every id, but only the cases after 4 use its desc text.
        LChargeItem lc = LPaymentConfigManager.GetCharge(chargeId);
        switch (chargeId)
        {            
            case 1:
            case 2:
            case 3:
            case 4:
                // Ids 1 and 2 give JinBi and 3 and 4 give ZuanShi. The amount is
                // getCurrencyNum[chargeId - 1]; for example, id 3 takes getCurrencyNum[2]. The
                // array needs at least four entries.
                ItemIdEnum itemId = chargeId <= 2 ? ItemIdEnum.JinBi : ItemIdEnum.ZuanShi;
                int value = getCurrencyNum[chargeId - 1];
                Payment.Instance.AddItem(itemId, value);
                DataManager.Instance.panelShowTips.ShowWordTips(string.Format("恭喜获得{0}{1}",value,itemId == ItemIdEnum.JinBi ? "金币" : "钻石"));
                break;            
            case 5:
            case 6:
            case 7:
            case 8:
            case 15:
            case 16:
            case 18:
                // The GetGiftIndex mapping picks the bundle; for example, charge 5 reads
                // giftDataConfig[1].
                List<itemGet> datas = DataManager.Instance.giftDataConfig[GetGiftIndex(chargeId)];
                for (int i = 0; i < datas.Count; i++)
                {
                    DataManager.Instance.AddGameItem(datas[i].itemEnum, datas[i].cnt);
                }
                SetGiftBuied(chargeId);
                DataManager.Instance.panelShowTips.ShowWordTips(string.Format("恭喜获得{0}", lc.desc));
                break;
            case 9:
                MakeUpMax();
                DataManager.Instance.panelShowTips.ShowWordTips(string.Format("恭喜获得{0}", lc.desc));
                break;
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 17:               
                ItemIdEnum itemIdF = GetItemId(chargeId);
                DataManager.Instance.AddGameItem(itemIdF, 1);
                DataManager.Instance.panelShowTips.ShowWordTips(string.Format("恭喜获得{0}", lc.desc));
                break;
            // Ids 201 to 203 map to index 0 to 2 in the three InitSet arrays, and only each
            // award's firstDayNum is granted. Ids in no case grant nothing.
            case 201:
            case 202:
            case 203:
                AwardNum diamondAward = InitSet.instance.diamondsForCU[chargeId - 201];
                AwardNum coinAward = InitSet.instance.coinsForCU[chargeId - 201];
                AwardNum strengthAward = InitSet.instance.strengthsForCU[chargeId - 201];
                LItemManager.Instance.AddItem((int)ItemIdEnum.ZuanShi, diamondAward.firstDayNum);
                LItemManager.Instance.AddItem((int)ItemIdEnum.JinBi, coinAward.firstDayNum);
                EnargyManager.self.AddEnargy(strengthAward.firstDayNum);
                DataManager.Instance.panelShowTips.ShowWordTips(string.Format("恭喜获得{0}", lc.desc));
                break;
        }
    }

    /// <summary>
    /// Maps gift charge ids to giftDataConfig rows and returns -1 for any other id.
    /// </summary>
    int GetGiftIndex(int chargeId)
    {
        int giftIndex = -1;
        switch (chargeId)
        {
            case 5:
                giftIndex = 1;
                break;
            case 6:
                giftIndex = 0;
                break;
            case 7:
                giftIndex = 2;
                break;
            case 8:
                giftIndex = 3;
                break;
            case 15:
                giftIndex = 4;
                break;
            case 16:
                giftIndex = 5;
                break;
            case 18:
                giftIndex = 6;
                break;
        }
        return giftIndex;
    }

    /// <summary>
    /// Sets the bought flag for each gift; charge 18 and all other ids set no flag.
    /// </summary>
    void SetGiftBuied(int chargeId)
    {
        switch (chargeId)
        {
            case 5:
                DataManager.Instance.isVipzz = true;
                break;
            case 6:
                DataManager.Instance.isVipby = true;
                break;
            case 7:
                DataManager.Instance.isBuyQuanJueSeLiBao = true;
                break;
            case 8:
                DataManager.Instance.isAllPetBuy = true;
                break;
            case 15:
                DataManager.Instance.hasCharge = true;
                break;
            case 16:
                DataManager.Instance.isBuyOnePercent = true;
                break;
        }
    }

    int[] GetMaxValue()
    {
        // RecordMax is read as three underscore-separated integers; for example, "4_2_1" gives [4,
        // 2, 1]. Fewer than three parts or a non-numeric part throws.
        string[] parts = DataManager.Instance.RecordMax.Split('_');
        int[] nums = new int[3];
        for (int i = 0; i < nums.Length; i++)
        {
            nums[i] = int.Parse(parts[i]);
        }
        return nums;
    }

    void MakeUpMax()
    {
        int[] nums = GetMaxValue();
        // nums[0] picks the target kind (1 role, 2 pet, 3 hallow, 4 weapon) and nums[1] its index;
        // other kinds change nothing.
        switch (nums[0])
        {
            case 1:
                DataManager.Instance._savePlayers[nums[1]].level = ConfigData.Instance().roleConfigData[nums[1]][DataManager.Instance._savePlayers[nums[1]].level].levelLimit;
                // The stage is derived from the new level limit; for example, a limit of 30 gives
                // 30 / 5 + 1 = 7.
                DataManager.Instance._savePlayers[nums[1]].stageI = ConfigData.Instance().roleConfigData[nums[1]][DataManager.Instance._savePlayers[nums[1]].level].levelLimit / 5 + 1;
                break;
            case 2:
                DataManager.Instance._savePets[nums[1]].petLevel = 20;
                DataManager.Instance._savePets[nums[1]].petStageI = 5;
                break;
            case 3:
                DataManager.Instance._saveHallows[nums[1]].hallowLevel = ConfigData.Instance().hallowConfigData[nums[1]][DataManager.Instance._saveHallows[nums[1]].hallowLevel].levelLimit;
                break;
            case 4:
                int weaponI = nums[2];
                // Weapon 0 is set to stage 3 first, so the level-limit lookup below reads the
                // stage-3 config row.
                if (weaponI == 0)
                {
                    DataManager.Instance._savePlayers[nums[1]].saveWeapons[weaponI].weaponStageI = 3;
                }
                // The limit is looked up through the ordered weapon nums[2]. Each role uses three
                // slots in equipConfigData.
                DataManager.Instance._savePlayers[nums[1]].saveWeapons[weaponI].weaponLevel =
                       ConfigData.Instance().equipConfigData[nums[1] * 3 + weaponI][DataManager.Instance._savePlayers[nums[1]].saveWeapons[weaponI].weaponStageI][DataManager.Instance._savePlayers[nums[1]].saveWeapons[weaponI].weaponLevel].levelLimit;
                break;
        }
    }
}
