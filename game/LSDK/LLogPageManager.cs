using System.Collections.Generic;

namespace LSDK
{
    /// <summary>
    /// 页面编号: each page name gets a fixed id (1, 2, ... in order of first use); TopPageId is the
    /// page the player is on, used by pay logs.
    /// </summary>
    public class LLogPageManager
    {
        static LLogPageManager mInstance;
        public static LLogPageManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LLogPageManager();
                }
                return mInstance;
            }
        }

        List<string> pages = new List<string>();

        /// <summary>当前页面id, -1 before any page log</summary>
        public int TopPageId { get; private set; } = -1;

        public int EnterPage(string pageName)
        {
            int index = pages.IndexOf(pageName);
            if (index < 0)
            {
                pages.Add(pageName);
                index = pages.Count - 1;
            }
            TopPageId = index + 1;
            return TopPageId;
        }
    }
}
