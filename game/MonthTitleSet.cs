/*
 * In Awake, shows spriteForCM, or, for UnicomVipHigh, the spritesForCU entry at MonthGiftPriceUse,
 * which must be a valid index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonthTitleSet : MonoBehaviour {
	private RawImage title;
	public Texture spriteForCM;
	public Texture[] spritesForCU;

	void Awake () {
		title = GetComponent<RawImage> ();
		if (LMonthGiftManager.MonthGiftType == MonthGiftTypeEnum.UnicomVipHigh) {
			title.texture = spritesForCU[LMonthGiftManager.MonthGiftPriceUse];
		}
		else
		{
			title.texture = spriteForCM;
		}
	}
}
