/*
 * Plays a two-stage cut-scene while the game is paused. OnEnable pauses, raises the sorting order
 * of every renderer under tfRender, switches the background track and plays acBackGround. Update
 * waits for the card animation to end, swaps to objXenter, and when that animation ends it
 * unpauses, restores the track and closes the panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelSuitUp : MonoBehaviour {
	

	public GameObject objCard;
	public GameObject objEffect;
	public GameObject objXenter;
	public Animator aniCard;
	public Animator aniXenter;
	public Transform[] tfRender;

	#region 音效
	public AudioClip acBackGround;
	public AudioClip acCollide;
	public float collideTime;
	public AudioClip acAtm;
	public float atmTime;
	void OnEnable(){
		TimeScale.SetPause (true);
		objCard.gameObject.SetActive (true);
		objEffect.gameObject.SetActive (true);
		// Adds 100 to every sorting order, inactive children included, each time the panel is
		// enabled.
		foreach (Transform item in tfRender) {
			Renderer[] rds = item.GetComponentsInChildren<Renderer> (true);
			for (int i = 0; i < rds.Length; i++) {
				rds [i].sortingOrder += 100;
			}
		}

		// Switches to the temporary background track; Update restores it when the cut-scene ends.
		SoundManager.self.TemporaryBgAc (true);
		StartCoroutine (Sound ());

	}

	IEnumerator Sound(){
		SoundManager.self.SetEffectAC (acBackGround);
		// Time.unscaledTime keeps advancing when Time.timeScale is 0, so the wait still runs
		// during the pause.
		float endTime = Time.unscaledTime + collideTime;
		while (Time.unscaledTime < endTime) {
			yield return null;
		}

	}
		

	void OnDisable(){

	}


	IEnumerator AtmSound(){
		
		float endTime = Time.unscaledTime + atmTime;
		while (Time.unscaledTime < endTime) {
			yield return null;
		}
		SoundManager.self.SetPlaySpeakAC (acAtm);
	}
	#endregion
	void Update(){
		if (objCard.gameObject.activeSelf) {
			// A normalizedTime of 1 or more on layer 0 means the current state has played through
			// once.
			if (aniCard.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f) {
				objCard.gameObject.SetActive (false);
				objEffect.gameObject.SetActive (false);
				objXenter.gameObject.SetActive (true);
			}
		}

		if (objXenter.gameObject.activeSelf) {
			if (aniXenter.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1f) {
				TimeScale.SetPause (false);
				SoundManager.self.TemporaryBgAc (false);
				Singleton<UIManager>.mInstance.CloseUI (EnumUIType.PanelSuitUp);
			}
		}
	}
}
