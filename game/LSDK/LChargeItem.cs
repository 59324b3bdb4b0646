namespace LSDK
{
    /// <summary>
    /// 计费点: id, price in yuan, name and description; isGift marks the gift packs shown in PanelGift.
    /// </summary>
    public class LChargeItem
    {
        public int id;
        public float money;
        public string name;
        public string desc;
        public bool isGift;
    }
}
