/*
 * Runs the settings panel: it fills the help and about texts from the payment SDK, shows the music
 * and control-mode state, and switches between the option, help and about subpanels. Only
 * OnClickSure writes and saves the control mode to DataManager; BtnBack and the pushed PanelAction
 * entry close the panel without saving. The sound button toggles all audio and restarts background
 * music when turning it on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelGameSetting : MonoBehaviour
{
	public Transform panelOption;
	public Transform panelAbout;
	public Transform panelHelp;
	public Button btnAbout;
	public Button btnHelp;
	public Button btnMore;
	public Button btnAboutSure;
	public Button btnHelpSure;
	public Transform musicOn;
	public Transform musicOff;
	public Toggle togForward;
	public Toggle togCross;
	public Transform tfContent;
	public Button btnMoveDown;
	public Text helpContent;
	public Text aboutContent;
	public Transform moreTF;

	void Awake()
	{
		helpContent.text = LPayment.Instance.paySDK.GetHelp();
		aboutContent.text = LPayment.Instance.paySDK.GetAbout();
		// The more-games entry keeps its scene state unless the SDK reports more games.
		if (LPayment.Instance.paySDK.HaveMoreGame())
		{
			moreTF.gameObject.SetActive(true);
		}
    }
	void Start()
	{
		//更新播放状态图标
		musicOn.gameObject.SetActive(SoundManager.self.beAllSoundPlay);
		musicOff.gameObject.SetActive(!SoundManager.self.beAllSoundPlay);


		// controlKind 2 selects the cross toggle; any other value falls back to forward.
		if (DataManager.Instance.controlKind == 2)
		{
			togCross.isOn = true;
		}
		else
		{
			togForward.isOn = true;
		}
	}

	void OnEnable()
	{
		// Back handling through UIManager closes this panel the same way as BtnBack; OnDisable
		// removes the last entry.
		Singleton<UIManager>.mInstance.PanelAction.Add(() =>
		{
			BtnBack();
		});
	}

	void OnDisable()
	{
		if (Singleton<UIManager>.mInstance.PanelAction.Count >= 1)
		{
			Singleton<UIManager>.mInstance.PanelAction.RemoveAt(Singleton<UIManager>.mInstance.PanelAction.Count - 1);
		}
	}

	public void BtnSound()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		if (SoundManager.self.beAllSoundPlay)
		{
			SoundManager.self.SetAllSoundStop();
		}
		else
		{
			SoundManager.self.SetAllSoundPlay();
			// Sound was off, so background music is restarted after all sounds are enabled.
			SoundManager.self.SetPlayBgAC(SoundManager.self.bg_miracal);
		}
		//更新播放状态图标
		musicOn.gameObject.SetActive(SoundManager.self.beAllSoundPlay);
		musicOff.gameObject.SetActive(!SoundManager.self.beAllSoundPlay);
		panelOption.gameObject.SetActive(true);
		panelAbout.gameObject.SetActive(false);
		panelHelp.gameObject.SetActive(false);
	}

	/// <summary>
	/// 游戏帮助界面
	/// </summary>
	public void BtnHelp()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		panelOption.gameObject.SetActive(false);
		panelHelp.gameObject.SetActive(true);
	}
	/// <summary>
	/// 关于游戏界面
	/// </summary>
	public void BtnAbout()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		panelOption.gameObject.SetActive(false);
		panelAbout.gameObject.SetActive(true);
	}

	public void BtnMore()
	{
		LPayment.Instance.paySDK.StartMoreGame();
	}
	/// <summary>
	/// 游戏设置界面
	/// </summary>
	public void BtnBack()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelGameSetting);
	}

	public void BtnConfirmAbout()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		panelAbout.gameObject.SetActive(false);
		panelOption.gameObject.SetActive(true);
	}

	public void BtnConfirmHelp()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		panelHelp.gameObject.SetActive(false);
		panelOption.gameObject.SetActive(true);
	}

	/// <summary>
	/// 按下确定
	/// </summary>
	public void OnClickSure()
	{
		// If neither toggle is on, controlKind keeps its previous value but is still saved.
		if (togForward.isOn)
		{
			DataManager.Instance.controlKind = 1;
		}
		else if (togCross.isOn)
		{
			DataManager.Instance.controlKind = 2;
		}
		DataManager.Instance.SetSaveData();
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelGameSetting);
	}


	public void OnClickBackOption()
	{
		SoundManager.self.SetEffectAC(SoundManager.self.exit);
		panelOption.gameObject.SetActive(true);
		panelAbout.gameObject.SetActive(false);
		panelHelp.gameObject.SetActive(false);
	}

	public void OnClickMoveDown()
	{
		StartCoroutine(SlowMove());
	}

	IEnumerator SlowMove()
	{
		// Scrolls the content up at 100 units per second until its local y reaches 83.9. From y 0
		// that takes about 0.84 s, and the last step may pass the mark slightly.
		while (tfContent.localPosition.y < 83.9f)
		{
			tfContent.localPosition += new Vector3(0, Time.deltaTime * 100, 0);
			yield return null;
		}
	}


}
