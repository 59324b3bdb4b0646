/*
 * Implements the LSDK callback interface by forwarding SDK requests into the game's own
 * singletons. Item count changes are applied through DataManager and, unless the caller says the
 * basic data is already changed, synchronised through LItemManager. Level queries and unlocks read
 * and write DataManager chapter fields, and an unlock shows PanelGetNew and then saves. Item-count
 * events from LGameEventDispatcher are relayed to a registered callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LSDK;

namespace LSDK
{
	public class DefaultSDKInfImpl : LSDKInf 
	{
        private bool isGaming = false;
        /// <summary>
        /// Rebuilt on every OpenLevel call as a one-entry list holding the level item and a count,
        /// which is then passed to PanelGetNew.
        /// </summary>
        private itemGet[] itemGetNews;

        public DefaultSDKInfImpl()
		{			
		}

        /// <summary>
        /// The local count change runs first on both paths, and true is returned either way; the
        /// flag only decides whether the sync call follows.
        /// </summary>
        public bool ChangeItemCount(int itemId, int count, bool isBasicDataAlreadyChanged)
        {
            Debug.Log(isBasicDataAlreadyChanged);
            Debug.Log(itemId);
            DataManager.Instance.ChangeItemCount(itemId, count);
            if (isBasicDataAlreadyChanged)
            {
                Debug.LogError("基础表已经处理完成了，不需要同步基础表");
                return true;
            }
            // The sync is sent with the same count as the local change.
            LItemManager.Instance.SynchronizeItem(itemId, count, 1);
            return true;
        }

        /// <summary>
        /// 游戏内部的关卡等级
        /// </summary>
        /// <param name="isMaxLevel">是否是指的最高等级</param>
        /// <returns></returns>
        public int GetGameLevel(bool isMaxLevel)
        {
            // With isMaxLevel the saved highest passed chapter is returned. Otherwise the selected
            // chapter is returned only while the game, failure or success panel exists, and -9999
            // when none of them does.
            if(isMaxLevel)
            {
                return DataManager.Instance.savePassChapterI;
            }
            if (UIManager.mInstance.GetUIObject(EnumUIType.GamePanel) != null || UIManager.mInstance.GetUIObject(EnumUIType.PanelFailure) != null || UIManager.mInstance.GetUIObject(EnumUIType.PanelSuccess) != null)
            {
                return DataManager.Instance.selectChapterI;
            }
            return -9999;
        }

        /// <summary>
        /// 解锁新关卡
        /// </summary>
        /// <param name="levelCount">额外提升的关卡数目</param>
        /// <param name="type">解锁关卡的类型</param>
        public void OpenLevel(int levelCount, LOpenLevelType type)
        {
            itemGetNews = new itemGet[1];
            itemGetNews[0] = new itemGet();
            itemGetNews[0].itemEnum = ItemIdEnum.GuanKa;          
            // Openall example: with ChapterMaxNum 30, chapters up to index 29 are unlocked and the
            // panel shows 30.
            switch (type)
            {
                case LOpenLevelType.Openall:
                    DataManager.Instance.AllUnLock(DataManager.Instance.ChapterMaxNum - 1);
                    itemGetNews[0].cnt = DataManager.Instance.ChapterMaxNum;
                    break;
                case LOpenLevelType.ThreeLevel:
                    DataManager.Instance.AllUnLock(DataManager.Instance.savePassChapterI + levelCount);
                    // The shown count reads savePassChapterI after the AllUnLock call, adds 2 and
                    // caps the result at ChapterMaxNum; levelCount is not used for the count.
                    itemGetNews[0].cnt = DataManager.Instance.savePassChapterI + 2 >= DataManager.Instance.ChapterMaxNum ? DataManager.Instance.ChapterMaxNum : DataManager.Instance.savePassChapterI + 2;
                    break;
                case LOpenLevelType.TwoLevel:
                    // TwoLevel example: levelCount 5 gives levelValue 3, so if savePassChapterI is
                    // below 3 the unlock runs up to 3; the panel shows 5 either way. Nothing is
                    // unlocked when progress is already at or past levelValue.
                    int levelValue = levelCount - 2;
                    if (DataManager.Instance.savePassChapterI < levelValue)
                    {
                        levelValue = levelValue < 0 ? 0 : levelValue;
                        DataManager.Instance.AllUnLock(levelValue);
                    }
                    itemGetNews[0].cnt = levelCount;
                    break;
            }
            // The panel is opened before it is looked up and filled, and the save data is written
            // only after the reward list is shown.
            UIManager.mInstance.OpenUI(EnumUIType.PanelGetNew);
            UIManager.mInstance.GetUIObject(EnumUIType.PanelGetNew).GetComponent<PanelGetNew>().InitGetNewObj(itemGetNews);
            DataManager.Instance.SetSaveData();
        }

        public void ShowAlertTip(string tip)
        {
            DataManager.Instance.panelShowTips.ShowWordTips(tip);
        }

        public void UpgradeItem(int itemId, int changeLevel, bool isBasicDataAlreadyChanged)
        {
            if (isBasicDataAlreadyChanged)
            {
                Debug.LogError("基础表已经处理完成了，不需要同步基础表");
                return;
            }
            // As in ChangeItemCount, the sync runs only when the basic data is not yet changed.
            LItemManager.Instance.SynchronizeItem(itemId, 1, 1);
        }

        /// <summary>
        /// 获取游戏背包的数据字符串， 用来共第_ganmeArchive调用使用
        /// </summary>
        /// <returns></returns>
        public string getPackageData()
        {
            return LItemManager.Instance.GetItemDataString();
        }

        /// <summary>
        /// 确认花费道具最终购买
        /// </summary>
        /// <param name="itemId">购买的道具Id</param>
        /// <param name="count">购买的道具数量</param>
        /// <param name="chargeId">购买道具依赖的计费点Id</param>
        /// <param name="moeny">钱数</param>
        /// <param name="callback">true-支付购买成功，false-购买支付失败</param>
        public void OnConfirmBuyCurrenty(int itemId, int count, int chargeId, float moeny, Action<bool> callback)
        {
        }

        /// <summary>
        /// 监听游戏的货币增减， 用于老版本
        /// </summary>
        /// <param name="callback"></param>
        public void RegisterItemCountChanged(Action<int, int, LogData> callback)
        {
            // Each call adds one more listener. The event is cast to LItemCountChangeEvent, and
            // the LogData argument is always passed as null.
            LGameEventDispatcher.addListener("LItemCountChangeEvent",
			    (object sender, LGameEvent e) => {
                LItemCountChangeEvent eve = (LItemCountChangeEvent)e;
                if(callback != null)
                {
                    callback(eve.itemId, eve.nums, null);
                }
			});
        }

        public void OnGotServerItemReward(string serverData)
        {
            // The server reward data is only logged here; no item is granted.
            Debug.Log("获取到服务器的奖励信息:" + serverData);
        }
    }
}
