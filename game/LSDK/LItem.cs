namespace LSDK
{
    /// <summary>
    /// SDK道具: id (ItemIdEnum value), name, count owned and level.
    /// </summary>
    public class LItem
    {
        public int id;
        public string name;
        public int Count;
        public int Level;
    }
}
