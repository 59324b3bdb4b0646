namespace LSDK
{
    /// <summary>
    /// 道具数量变化: nums is the change (negative when used), count the new total.
    /// </summary>
    public class LItemCountChangeEvent : LGameEvent
    {
        public int itemId;
        public int nums;
        public int count;
        public LogData log;

        public LItemCountChangeEvent(int itemId, int nums, int count, LogData log)
        {
            this.itemId = itemId;
            this.nums = nums;
            this.count = count;
            this.log = log;
        }
    }
}
