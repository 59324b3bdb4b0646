/*
 * Sets up the shop's monthly gift entry in Awake: the price label from InitSet.money, the
 * ShopItem's itemId and the background texture, both chosen by the monthly gift type and
 * MonthGiftPriceUse.
 */
using UnityEngine;
using UnityEngine.UI;

// 商店界面每日礼包设定
public class ShopMonthSet : MonoBehaviour {
	private ShopItem shopItem;
	public Text price;

	public RawImage bg;
	public Texture bgTextureForCM;
	public Texture[] bgTexturesForCU;

	private void Awake()
	{
		shopItem = GetComponent<ShopItem> ();
		price.text = string.Format("{0}元购买",InitSet.instance.money);
		
		{
		if (LMonthGiftManager.MonthGiftType == MonthGiftTypeEnum.UnicomVipHigh) {
			// Price levels 0, 1 and 2 map to three CU item ids; any other value leaves itemId
			// unchanged. The texture lookup still indexes bgTexturesForCU with that value.
			if (LMonthGiftManager.MonthGiftPriceUse == 0) {
				shopItem.itemId = ItemIdEnum.MonthForCUVIP;
			} else if (LMonthGiftManager.MonthGiftPriceUse == 1) {
				shopItem.itemId = ItemIdEnum.MonthForCUJinPai;
			} else if (LMonthGiftManager.MonthGiftPriceUse == 2) {
				shopItem.itemId = ItemIdEnum.MonthForCUBoJin;
			}
			bg.texture = bgTexturesForCU[LMonthGiftManager.MonthGiftPriceUse];
		}
		else
		{
			shopItem.itemId = ItemIdEnum.MonthForCM;
			bg.texture = bgTextureForCM;
		}}
	}
}
