/*
 * A tutorial tip overlay that can spotlight a target, show text and pass clicks to the UI beneath.
 * Init places the light and tip, and auto-hide turns the background off. OnPointerClick ignores
 * clicks while auto-hide is set; otherwise PassEvent resends the click to the first other raycast
 * hit that has an EventTriggerListener.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelTip : MonoBehaviour,IPointerClickHandler
{
	public  GameObject bg;
	public  Transform tipTF;
	public  Text tipText;
	public  Transform lightTf;
	[System.NonSerialized]public bool isAutoHide=false;
	public void Init(bool isShowLight,Transform lightPos,bool isShowTip,string tip,Vector3 tipPos,bool isHideAuto,float hideTime)
	{
		if (isShowLight) {
			Vector3 pos=Vector3.zero;
			pos=lightPos.position;
			// Keeps the light's own z, so only x and y follow the target.
			pos.z=lightTf.position.z;
			lightTf.position=pos;
			lightTf.gameObject.SetActive (true);
		}
		if (isShowTip) {
			tipText.text=tip;
			tipTF.localPosition=tipPos;
			tipTF.gameObject.SetActive (true);
		}
		isAutoHide = isHideAuto;
		if (isAutoHide) {
			bg.SetActive (false);
		}
	}
	public void SetBGAlpha(bool isTransparent)
	{
		// Either fully transparent or black at 0.7 alpha.
		bg.GetComponent<Image> ().color = isTransparent?new Color(0,0,0,0):new Color(0,0,0,0.7f);
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		if (isAutoHide) {
			return;
		}
		PassEvent<IPointerClickHandler> (eventData, ExecuteEvents.pointerClickHandler);
	}
	public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
		where T : IEventSystemHandler
	{
		List<RaycastResult> results = new List<RaycastResult>();
		//获取所有射线碰撞到的UI对象  
		EventSystem.current.RaycastAll(data, results);  
		//得到当前射线碰撞到的对象  
		GameObject current = data.pointerCurrentRaycast.gameObject;  
		//遍历其他对象，将事件传递下去  
		for (int i = 0; i < results.Count; i++)  
		{  
			//除了当前射线碰撞到的对象，其他对象都执行传递点击方法  
			if (current != results[i].gameObject)  
			{
				// Only the first hit in raycast order that has a listener receives the click; the
				// loop then stops.
				if (results [i].gameObject.GetComponent<EventTriggerListener>()!=null) {
					ExecuteEvents.Execute (results [i].gameObject, data, function);  
					break;
				}
			}  
		}  
	}

}
