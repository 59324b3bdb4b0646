/*
 * Shows the player's diamond and coin counts from Payment and either starts a chosen boss level or
 * returns to chapter selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBossChallenge : MonoBehaviour {
	
    public Text textDiamond;
    public Text textCoin;

	void  Start()
	{
		DataManager.Instance.GetPower ();
        // The counts are read once in Start and not refreshed while the panel stays open.
        textDiamond.text = Payment.Instance.GetItem(ItemIdEnum.ZuanShi).Count.ToString();
        textCoin.text = Payment.Instance.GetItem(ItemIdEnum.JinBi).Count.ToString();
	}

	public void OnClickBack()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		// Chapter selection is opened before this panel closes, so the player returns to it.
		Singleton<UIManager>.mInstance.OpenUI (EnumUIType.PanelSelectChapter);
		Singleton<UIManager>.mInstance.CloseUI (EnumUIType.PanelBossChallenge);
	}

	/// <summary>
	/// 选择boss挑战挑战boos
	/// </summary>
	/// <param name="levelIndex">游戏等级</param>
	public void OnClickCharacter(int levelIndex)
	{
		// Loads the chosen level, then closes this panel and chapter selection.
		LevelManger.Instance.loadGameLevel (levelIndex);
		Singleton<UIManager>.mInstance.CloseUI (EnumUIType.PanelBossChallenge);
		Singleton<UIManager>.mInstance.CloseUI (EnumUIType.PanelSelectChapter);
	}

}
