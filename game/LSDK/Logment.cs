/*
 * Sends death (play) logs and page-jump logs through LAldenia's log sender, reached through a
 * lazily created singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LSDK;

namespace LSDK
{
    public  class Logment
    {
        static Logment mInstance;
        public static Logment Instance
        {
            get
            {
                // The instance is created on first access and reused after that.
                if(mInstance== null)
                {
                    mInstance = new Logment();
                }
                return mInstance;
            }
        }
        public void  SetDeathLog(bool beWin,int getCoins)
        {
            // Delegates to the three-argument overload with a distance of 0.
            SetDeathLog(beWin,getCoins,0);
        }
        /// <summary>
        /// 死亡日志
        /// </summary>
        /// <param name="beWin"></param>
        /// <param name="getCoins"></param>
        /// <param name="distance"></param>
        public void SetDeathLog(bool beWin, int getCoins,float distance)
        {
            // Adds the current revive count and the pass time, truncated to int, from DataManager;
            // the fourth value is always 0f.
            LAldenia.Instance.logSender.sendPlayLog(beWin, DataManager.Instance.curReviveNum, distance, 0f, (int)DataManager.Instance.passGameUseTime, getCoins);
        }
        /// <summary>
        /// 页面跳转日志（sdk3.0弹窗收集也用此方法）
        /// </summary>
        /// <param name="isPage"></param>
        /// <param name="oriPage"></param>
        /// <param name="goalPage"></param>
        /// <param name="beforePanel"></param>
        public void SetPageLog(bool isPage,string oriPage,string goalPage,string beforePanel)
        {
            LAldenia.Instance.logSender.SendPageLog(isPage, oriPage, goalPage, beforePanel);
        }

    }


}
