namespace LSDK
{
    /// <summary>
    /// 支付点: buying count of itemId goes through charge chargeId (0 = no real-money charge) and
    /// costs priceInRMB yuan, or priceInDiamond diamonds where the game sells it for diamonds.
    /// </summary>
    public class LPayItem
    {
        public int itemId;
        public int count;
        public int chargeId;
        public float priceInRMB;
        public int priceInDiamond;
    }
}
