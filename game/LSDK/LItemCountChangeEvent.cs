namespace LSDK
{
    /// <summary>
    /// 道具数量变化: nums is the change (negative when used).
    /// </summary>
    public class LItemCountChangeEvent : LGameEvent
    {
        public int itemId;
        public int nums;

        public LItemCountChangeEvent(int itemId, int nums)
        {
            this.itemId = itemId;
            this.nums = nums;
        }
    }
}
