/*
 * Achievement list. Start sizes the grid for all entries and instantiates one Resources
 * "UI/Achievement" cell per Achievement, passing its fields to SetDisplay. The close button plays
 * the exit sound and closes the panel through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.DemiEditor;

public class PanelAchieve : MonoBehaviour {
    public RectTransform rectGrid;
    public Achievement[] achievement;

    public Button btnClose;
	// Use this for initialization
    void Start()
    {
        // Each row is 94 units tall. For example, 6 achievements give a grid of 683.2 by 564.
        rectGrid.sizeDelta = new Vector2(683.2f, achievement.Length * 94);
        for (int i = 0; i < achievement.Length; i++)
        {
            AchievementCell cell = Instantiate<AchievementCell>(Resources.Load<AchievementCell>("UI/Achievement"));
            cell.transform.SetParent(rectGrid);
            // SetParent keeps the world scale by default, so the local scale is reset to 1.
            cell.transform.localScale = new Vector3(1, 1, 1);
            // achieveNum is NonSerialized, so entries loaded from the scene pass 0 unless code
            // sets it beforehand.
            cell.SetDisplay(achievement[i].isAchieve, achievement[i].isBar, achievement[i].achieveNum, achievement[i].goalNum, achievement[i].name,
                achievement[i].content, achievement[i].itemType, achievement[i].rewardNum);
            
        }
        EventTriggerListener.Get(btnClose.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }


    #region  按钮方法


    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == btnClose.gameObject)
            OnClickClose();        
    }

    public void OnClickClose()
    {
        SoundManager.self.SetEffectAC(SoundManager.self.exit);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelAchieve);
    }
    #endregion
}
