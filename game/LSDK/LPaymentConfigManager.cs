using System;
using System.Collections.Generic;
using LMiniJSON;
using UnityEngine;

namespace LSDK
{
    /// <summary>
    /// 支付配置的用途 (the shop or screen asking; the config has one price per item for all of them)
    /// </summary>
    public enum DealPayReason
    {
        None,
        Buy,
        BuyItem,
        SawShop,
        InappShop,
        ExchangePet,
    }

    /// <summary>
    /// 支付配置: pay points (item -> charge, count, price) and charge points, read from
    /// Resources/Config/payconfig.json.
    /// </summary>
    public static class LPaymentConfigManager
    {
        const string ConfigPath = "Config/payconfig";

        static Dictionary<string, object> config;
        static List<LPayItem> payItems;
        static Dictionary<int, LChargeItem> charges;

        /// <summary>
        /// A top-level section of the config file ("items", "pays", "charges", ...); an empty list when missing.
        /// </summary>
        public static List<object> GetConfigList(string key)
        {
            LoadConfig();
            object value;
            return config.TryGetValue(key, out value) && value is List<object> ? (List<object>)value : new List<object>();
        }

        public static Dictionary<string, object> GetConfigObject(string key)
        {
            LoadConfig();
            object value;
            return config.TryGetValue(key, out value) && value is Dictionary<string, object> ? (Dictionary<string, object>)value : new Dictionary<string, object>();
        }

        /// <summary>
        /// The pay point of count units of the item, or null when it has none. Every caller asks for one
        /// unit, which each entry of the config is, so forceMath (pricing other counts from the unit
        /// entry) never comes into play.
        /// </summary>
        public static LPayItem GetPayConfigItem(int itemId, int count, DealPayReason reason, bool forceMath)
        {
            LoadConfig();
            foreach (LPayItem pay in payItems)
            {
                if (pay.itemId == itemId && pay.count == count)
                {
                    return pay;
                }
            }
            return null;
        }

        public static LChargeItem GetCharge(int chargeId)
        {
            LoadConfig();
            LChargeItem charge;
            return charges.TryGetValue(chargeId, out charge) ? charge : null;
        }

        static void LoadConfig()
        {
            if (config != null)
            {
                return;
            }
            TextAsset asset = Resources.Load<TextAsset>(ConfigPath);
            config = (asset == null ? null : Json.Deserialize(asset.text) as Dictionary<string, object>) ?? new Dictionary<string, object>();
            if (asset == null)
            {
                Debug.LogError("LPaymentConfigManager: missing Resources/" + ConfigPath);
            }
            payItems = new List<LPayItem>();
            charges = new Dictionary<int, LChargeItem>();
            foreach (object o in GetConfigList("pays"))
            {
                Dictionary<string, object> row = (Dictionary<string, object>)o;
                payItems.Add(new LPayItem
                {
                    itemId = Convert.ToInt32(row["itemId"]),
                    count = row.ContainsKey("count") ? Convert.ToInt32(row["count"]) : 1,
                    chargeId = row.ContainsKey("chargeId") ? Convert.ToInt32(row["chargeId"]) : 0,
                    priceInRMB = row.ContainsKey("priceInRMB") ? Convert.ToSingle(row["priceInRMB"]) : 0f,
                    priceInDiamond = row.ContainsKey("priceInDiamond") ? Convert.ToInt32(row["priceInDiamond"]) : 0,
                });
            }
            foreach (object o in GetConfigList("charges"))
            {
                Dictionary<string, object> row = (Dictionary<string, object>)o;
                LChargeItem charge = new LChargeItem
                {
                    id = Convert.ToInt32(row["id"]),
                    money = Convert.ToSingle(row["money"]),
                    name = row["name"].ToString(),
                    desc = row.ContainsKey("desc") ? row["desc"].ToString() : row["name"].ToString(),
                    isGift = row.ContainsKey("isGift") && (bool)row["isGift"],
                };
                charges[charge.id] = charge;
            }
        }
    }
}
