using System;
using System.Collections.Generic;
using System.Text;

namespace LSDK
{
    /// <summary>
    /// SDK道具管理: count and level of every item, started from the "items" table of the pay config
    /// file and kept in PlayerPrefs; every count change fires LItemCountChangeEvent.
    /// </summary>
    public class LItemManager
    {
        const string SaveKey = "litem_manager_items";

        static LItemManager mInstance;
        public static LItemManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LItemManager();
                }
                return mInstance;
            }
        }

        Dictionary<int, LItem> items = new Dictionary<int, LItem>();

        /// <summary>
        /// Builds the table from the config (names, starting counts and levels), then applies the saved
        /// counts and levels ("id_count_level,...").
        /// </summary>
        public void Intialize()
        {
            items.Clear();
            List<object> config = LPaymentConfigManager.GetConfigList("items");
            for (int i = 0; i < config.Count; i++)
            {
                Dictionary<string, object> row = config[i] as Dictionary<string, object>;
                LItem item = GetOrCreate(Convert.ToInt32(row["id"]));
                item.name = row.ContainsKey("name") ? row["name"].ToString() : item.name;
                item.Count = row.ContainsKey("count") ? Convert.ToInt32(row["count"]) : 0;
                item.Level = row.ContainsKey("level") ? Convert.ToInt32(row["level"]) : 0;
            }
            string saved = LPlayerUtils.GetString(SaveKey, string.Empty);
            foreach (string entry in saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('_');
                int id, count, level;
                if (parts.Length == 3 && int.TryParse(parts[0], out id) && int.TryParse(parts[1], out count) && int.TryParse(parts[2], out level))
                {
                    LItem item = GetOrCreate(id);
                    item.Count = count;
                    item.Level = level;
                }
            }
        }

        /// <summary>
        /// The item, or null for an id that is neither in the config nor an ItemIdEnum value.
        /// </summary>
        public LItem GetItem(int itemId)
        {
            LItem item;
            if (items.TryGetValue(itemId, out item))
            {
                return item;
            }
            return Enum.IsDefined(typeof(ItemIdEnum), itemId) ? GetOrCreate(itemId) : null;
        }

        public void AddItem(int itemId, int count)
        {
            LItem item = GetItem(itemId);
            // A negative count takes away at most what is owned.
            int change = item == null ? 0 : Math.Max(count, -item.Count);
            if (change != 0)
            {
                ChangeCount(item, change);
            }
        }

        /// <summary>
        /// Spends |count| of the item; refuses (false, nothing changed) when fewer are owned.
        /// </summary>
        public bool UseItem(int itemId, int count, LogData log)
        {
            LItem item = GetItem(itemId);
            int need = Math.Abs(count);
            if (item == null || item.Count < need)
            {
                return false;
            }
            if (need > 0)
            {
                ChangeCount(item, -need);
            }
            return true;
        }

        public void UpgradeItem(int itemId, int levels)
        {
            LItem item = GetItem(itemId);
            if (item == null)
            {
                return;
            }
            item.Level = Math.Max(0, item.Level + levels);
            Save();
        }

        /// <summary>
        /// Brings the stored table in step after the game changed an item on its side: the record is
        /// created if missing and written out. count and level tell which part changed (0 = unchanged).
        /// </summary>
        public void SynchronizeItem(int itemId, int count, int level)
        {
            LItem item = GetItem(itemId);
            if (item == null)
            {
                return;
            }
            LLog.d(string.Format("SynchronizeItem {0} count:{1} level:{2} -> {3}/{4}", itemId, count, level, item.Count, item.Level));
            Save();
        }

        /// <summary>
        /// The bag as "id_count_level" entries joined by ',' (what is saved and sent to the server).
        /// </summary>
        public string GetItemDataString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (LItem item in items.Values)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(item.id).Append('_').Append(item.Count).Append('_').Append(item.Level);
            }
            return sb.ToString();
        }

        LItem GetOrCreate(int itemId)
        {
            LItem item;
            if (!items.TryGetValue(itemId, out item))
            {
                item = new LItem { id = itemId, name = Enum.IsDefined(typeof(ItemIdEnum), itemId) ? ((ItemIdEnum)itemId).ToString() : itemId.ToString() };
                items[itemId] = item;
            }
            return item;
        }

        void ChangeCount(LItem item, int change)
        {
            item.Count += change;
            Save();
            LGameEventDispatcher.dispatcherEvent(this, new LItemCountChangeEvent(item.id, change));
        }

        void Save()
        {
            LPlayerUtils.Save(SaveKey, GetItemDataString());
        }
    }
}
