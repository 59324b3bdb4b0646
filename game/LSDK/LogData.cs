namespace LSDK
{
    /// <summary>
    /// 道具变化的原因 (购买物品 and Buy are one value)
    /// </summary>
    public enum LPayReason
    {
        Buy = 1,
        购买物品 = Buy,
        Use = 2,
    }

    /// <summary>
    /// 支付/消耗日志: why an item changed, for which item, how many, on which page.
    /// </summary>
    public class LogData
    {
        public LPayReason reason;
        public int itemId;
        public int count;
        public int pageId;

        public static LogData Get(LPayReason reason, int itemId, int count, int pageId)
        {
            return new LogData { reason = reason, itemId = itemId, count = count, pageId = pageId };
        }

        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}_{3}", reason, itemId, count, pageId);
        }
    }
}
