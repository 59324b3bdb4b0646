/*
 * Singleton that adjusts the UI whenever a panel is shown. HideButton remembers the last main-flow
 * panel in curUIType, shows the SelectManager scene only for the character and pet selection
 * panels, and opens, keeps or closes the Top bar depending on the panel type. When IsApply2 or
 * IsApply is set, it also hides fixed sets of buttons on the panel just shown. Jump gives two
 * shortcuts into the chapter goal or character selection panels, but only while IsApply is set.
 */
using UnityEngine;
using DG.DemiEditor;
using System;
using Spine;

public class Version : Singleton<Version> {

    public bool IsApply = false;

    public bool IsApply2 = false;

    public bool hadPassMain = false;

    public bool hadFilishComein = false;

    public EnumUIType curUIType;

    private string uiName;

    /// <summary>
    /// The Top bar is not opened while GamePanel or PanelFailure exists. When it opens, its
    /// TopCompent gets the uiName that the caller set just before.
    /// </summary>
    private void OpenTop() {
        if (Singleton<UIManager>.instance.GetUIObject(EnumUIType.GamePanel) == null 
            && Singleton<UIManager>.instance.GetUIObject(EnumUIType.PanelFailure) == null) {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.Top);
            Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.Top).GetComponent<TopCompent>().nowType = uiName;
        }
    }

    /// <summary>
    /// Expects the panel for uiType to be open already, because the IsApply2 and IsApply blocks
    /// read its components from UIManager.GetUIObject.
    /// </summary>
    public void HideButton(EnumUIType uiType) {
        switch (uiType) {
            case EnumUIType.PanelMain:
            case EnumUIType.PanelSelectAoteman:
            case EnumUIType.PanelSelectPet:
            case EnumUIType.PanelSelectChapter:
            case EnumUIType.GamePanel:
            case EnumUIType.PanelSevenLogin:
                // Only these six types update curUIType. For example, after PanelSelectPet and
                // then PanelShop, curUIType stays PanelSelectPet, so the selection scene stays
                // visible behind the shop.
                curUIType = uiType;
                break;
        }
        // SelectManager is made active here without a check, while the hide path checks that it
        // exists first.
        if (curUIType == EnumUIType.PanelSelectAoteman || curUIType == EnumUIType.PanelSelectPet) {
            SelectManager.self.gameObject.SetActive(true);
        } else {
            if (SelectManager.self) {
                SelectManager.self.gameObject.SetActive(false);
            }
        }



        // Six panels set the Top label and open the bar. The pop-up types listed next leave it as
        // it is, and any other type closes it.
        switch (uiType) {

            case EnumUIType.PanelSelectAoteman:
                uiName = "角色界面";
                OpenTop();
                break;
            case EnumUIType.PanelSelectPet:
                uiName = "宠物界面";
                OpenTop();
                break;
            case EnumUIType.PanelSelectChapter:
                uiName = "选关界面";
                OpenTop();
                break;
            case EnumUIType.PanelWeapon:
                uiName = "武器界面";
                OpenTop();
                break;
            case EnumUIType.PanelSkill:
                uiName = "技能界面";
                OpenTop();
                break;
            case EnumUIType.PanelHoly:
                uiName = "圣器界面";
                OpenTop();
                break;
            case EnumUIType.PanelGift:
            case EnumUIType.PanelShop:
            case EnumUIType.PanelDraw:
            case EnumUIType.PanelVip:
            case EnumUIType.PanelIsBuy:
            case EnumUIType.PanelAotemanUpdate2:
            case EnumUIType.Top:
            case EnumUIType.PanelTanChu:
            case EnumUIType.PanelTutorial:
            case EnumUIType.PanelGetNew:
            case EnumUIType.PanelNewSecondGiftPanel:
            case EnumUIType.PanelNewRoleBuyPanel:
            case EnumUIType.PanelGongGao:
            case EnumUIType.PanelXiaoTanChuang:
			case EnumUIType.PackageDsc:
            case EnumUIType.MonthlyPackage:
            case EnumUIType.PanelMonthTips:
                break;
            // For example, PanelMain and PanelChapterGoal reach this branch and close the Top bar
            // if it is open.
            default:
                if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.Top)) {
                    Singleton<UIManager>.mInstance.CloseUI(EnumUIType.Top);
                }
                break;

        }



        // This block runs before the IsApply check below, so it applies even when IsApply is
        // false. It only covers the three selection panels.
        if (IsApply2) {
            GameObject go = Singleton<UIManager>.mInstance.GetUIObject(uiType);
        switch (uiType) {
                case EnumUIType.PanelSelectAoteman:
                    PanelSelectAoteman panelSelectAoteman = go.GetComponent<PanelSelectAoteman>();
                    // Fixed indices: points[1] and points2[1] here and points[4] below must exist
                    // in those arrays.
                    panelSelectAoteman.points[1].gameObject.SetActive(false);
                    panelSelectAoteman.points2[1].gameObject.SetActive(false);
                    BtnControlSelectAoteman btnControlSelectAoteman = go.GetComponent<BtnControlSelectAoteman>();
                    btnControlSelectAoteman.goLeftDown.SetActive(false);
                    btnControlSelectAoteman.btnAchievement.gameObject.SetActive(false);
                    break;
                case EnumUIType.PanelSelectPet:
                    PanelSelectPet panelSelectPet = go.GetComponent<PanelSelectPet>();
                    panelSelectPet.points[4].gameObject.SetActive(false);
                    panelSelectPet.points2[4].gameObject.SetActive(false);
                    BtnControlSelectPet btnControlSelectPet = go.GetComponent<BtnControlSelectPet>();
                    btnControlSelectPet.gObjLeftDown.SetActive(false);
                    btnControlSelectPet.btnAchievement.gameObject.SetActive(false);                    
                    break;
                case EnumUIType.PanelSelectChapter:
                    BtnControlSelectChapter btnControlSelectChapter = go.GetComponent<BtnControlSelectChapter>();
                    btnControlSelectChapter.leftDown.SetActive(false);
                    btnControlSelectChapter.btnAchievement.gameObject.SetActive(false);
                    btnControlSelectChapter.imgBossChallenge.gameObject.SetActive(false);
                    btnControlSelectChapter.imgParadiseLost.gameObject.SetActive(false);
                    btnControlSelectChapter.btnBossChallenge.gameObject.SetActive(false);
                    btnControlSelectChapter.btnParadiseLost.gameObject.SetActive(false);
                    break;
            }
        }

        // When GamePanel is open, releases all held inputs after every panel change, whatever the
        // panel type.
        if (Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.GamePanel) != null) {
            Singleton<UIManager>.mInstance.panelGame.AllPressUp();
        }

        // Everything after this line runs only when IsApply is set.
        if (!IsApply) return;

        GameObject uiObject = Singleton<UIManager>.mInstance.GetUIObject(uiType);
        switch (uiType) {
            case EnumUIType.PanelMain:
                BtnControlMain btnControlMain =Singleton<UIManager>.mInstance.GetUIObject(uiType).GetComponent<BtnControlMain>();
                btnControlMain.btnEmail.gameObject.SetActive(false);
                btnControlMain.btnActivity.gameObject.SetActive(false);
                break;
            case EnumUIType.PanelSelectAoteman:
                BtnControlSelectAoteman btnControlSelectAoteman = uiObject.GetComponent<BtnControlSelectAoteman>();
                btnControlSelectAoteman.btnDraw.gameObject.SetActive(false);
                btnControlSelectAoteman.btnHoly.gameObject.SetActive(false);
                btnControlSelectAoteman.btnSkill.gameObject.SetActive(false);
                btnControlSelectAoteman.btnVip.gameObject.SetActive(false);
                btnControlSelectAoteman.btnWeapon.gameObject.SetActive(false);
                btnControlSelectAoteman.togTeam.gameObject.SetActive(false);
                btnControlSelectAoteman.btnBefore.gameObject.SetActive(false);
                btnControlSelectAoteman.btnBefore2.gameObject.SetActive(false);
                btnControlSelectAoteman.btnNext.gameObject.SetActive(false);
                btnControlSelectAoteman.btnNext2.gameObject.SetActive(false);
                btnControlSelectAoteman.goLeftDown.gameObject.SetActive(false);

                // Hides every point on the character selection panel, not just the one at index 1
                // used by the IsApply2 block.
                for (int i = 0; i < btnControlSelectAoteman.panelSelectAoteman.points.Length; i++) {
                    btnControlSelectAoteman.panelSelectAoteman.points[i].gameObject.SetActive(false);
                }

                break;
            case EnumUIType.PanelSelectChapter:
                BtnControlSelectChapter btnControlSelectChapter = uiObject.GetComponent<BtnControlSelectChapter>();
                btnControlSelectChapter.btnAchievement.gameObject.SetActive(false);
                btnControlSelectChapter.btnBossChallenge.gameObject.SetActive(false);
                btnControlSelectChapter.btnDraw.gameObject.SetActive(false);
                btnControlSelectChapter.btnParadiseLost.gameObject.SetActive(false);
                btnControlSelectChapter.btnVip.gameObject.SetActive(false);
                btnControlSelectChapter.imgBossChallenge.gameObject.SetActive(false);
                btnControlSelectChapter.imgParadiseLost.gameObject.SetActive(false);
                btnControlSelectChapter.leftDown.gameObject.SetActive(false);
                break;
            case EnumUIType.PanelChapterGoal:
                BtnControlChapterGoal btnControlChapterGoal = uiObject.GetComponent<BtnControlChapterGoal>();
                btnControlChapterGoal.btnSweep.gameObject.SetActive(false);
                btnControlChapterGoal.panelChapterGoal.box.SetActive(false);
                break;
            case EnumUIType.GamePanel:
                BtnControlGame btnControlGame = uiObject.GetComponent<BtnControlGame>();
                btnControlGame.btnAutomatic.gameObject.SetActive(false);
                break;
        }
    }


	/// <summary>
	/// Returns false and does nothing when IsApply is off. Otherwise it returns true for any kind,
	/// even one that matches no case.
	/// </summary>
	public bool Jump(int kind)
	{
		if (!IsApply)
		{
			return false;
		}
		switch (kind)
		{
			case 1:
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelChapterGoal);
                // Kind 1 closes the role and turns off the selection camera, background and stage,
                // because the chapter goal panel replaces the selection scene.
                SelectManager.self.CloseRole();
                SelectManager.self.cameraTf.gameObject.SetActive(false);
                SelectManager.self.bg.SetActive(false);
                SelectManager.self.tai.SetActive(false);
                
                DataManager.Instance.curPetI = 0;
                
                // Pet 0 takes player 0's level and stage index, so _savePets and _savePlayers each
                // need at least one entry.
                DataManager.Instance._savePets[0].petLevel = DataManager.Instance._savePlayers[0].level;
                DataManager.Instance._savePets[0].petStageI = DataManager.Instance._savePlayers[0].stageI;
				break;
			case 2:
				Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelSelectAoteman);
				break;
		}
		return true;
	}

}
