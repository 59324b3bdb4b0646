/*
 * Builds pipe-separated log lines for SDK events and records them through Send, which keeps each
 * line in memory and prints it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LSDK
{
    /// <summary>
    /// 日志发送: play and page logs are kept in logs (oldest first) and written to the console.
    /// </summary>
    public class LLogSender
    {
        /// <summary>
        /// The list reference is fixed, but callers can read or change its contents.
        /// </summary>
        public readonly List<string> logs = new List<string>();

        public void Initialize()
        {
            // Reads appId and the channel at call time, so appId logs as 0 if it has not been set
            // yet.
            Send(string.Format("init|appId={0}|channel={1}", LBaseData.appId, LChannelID.Current));
        }

        public void sendPlayLog(bool isWin, int reviveCount, float distance, float score, int playSeconds, int coins)
        {
            // isWin is written as 1 or 0; string.Format writes the floats in the current culture's
            // format.
            Send(string.Format("play|win={0}|revive={1}|distance={2}|score={3}|time={4}|coins={5}", isWin ? 1 : 0, reviveCount, distance, score, playSeconds, coins));
        }

        public void SendPageLog(bool isPage, string fromPage, string toPage, string beforePanel)
        {
            // A page change records toPage as the current page, while a click records fromPage.
            // For example, the first call with toPage "Shop" gives Shop page id 1.
            int pageId = LLogPageManager.Instance.EnterPage(isPage ? toPage : fromPage);
            Send(string.Format("{0}|{1}|{2}|{3}|page={4}", isPage ? "page" : "click", fromPage, toPage, beforePanel, pageId));
        }

        void Send(string log)
        {
            logs.Add(log);
            Debug.Log("[LLogSender] " + log);
        }
    }
}
