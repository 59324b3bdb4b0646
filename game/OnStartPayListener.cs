/*
 * Handles SDK pay-start hooks by choosing which purchase panel to show for a charge id and passing
 * the SDK callback to it. Gift charges go to PanelGift, either re-initialising an open Exciting
 * panel or opening one with a kind from GetKind. Other charges close any open second-gift panel
 * and then open either that panel or the role-buy panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LSDK;
using System;
public class OnStartPayListener : LOnStartPayListener
{
    public OnStartPayListener()
	{
	}
    public bool OnStart(int chargeId, Action<bool, bool> callback)
    {
        // Always returns false.
        return false;
    }

    public bool OnShowGift(int chargeId, string title, string message, Action<bool> callback)
    {
        LChargeItem lc = LPaymentConfigManager.GetCharge(chargeId);
        // The config is dereferenced directly, so an id with no charge config throws here.
        if (lc.isGift)
        {
            DataManager.Instance.CallMonthDel();
            // When an Exciting PanelGift is already open, only ids 6 and 5 re-initialise it, with
            // the callback in the third or fourth slot respectively. Other gift ids change nothing
            // further.
            if (UIManager.mInstance.GetUIObject(EnumUIType.PanelGift) != null && UIManager.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().kind == (int)Gift.Exciting)
            {
                if (chargeId == 6)
                {
                    DataManager.Instance.CallMonthDelForGold();
                    UIManager.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init((int)Gift.Exciting, null, callback, null);
                }
                else if (chargeId == 5)
                {
                    DataManager.Instance.CallMonthDelForDiamond();
                    UIManager.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init((int)Gift.Exciting, null, null, callback);
                }
            }
            else
            {
                UIManager.mInstance.OpenUI(EnumUIType.PanelGift);
                UIManager.mInstance.GetUIObject(EnumUIType.PanelGift).GetComponent<PanelGift>().Init(GetKind(chargeId), null, callback, null);
            }
       }
        else
        {
            if (UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel) != null && UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>() != null)
            {
                UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>().ClosePanel();
            }
            // Ids 1 to 4 and 9 use the second-gift panel; every other non-gift id uses the
            // role-buy panel.
            if ((chargeId >= 1 && chargeId <= 4) || chargeId == 9)
            {
                UIManager.mInstance.OpenUI(EnumUIType.PanelNewSecondGiftPanel);
                UIManager.mInstance.GetUIObject(EnumUIType.PanelNewSecondGiftPanel).GetComponent<PanelNewSecondGiftPanel>().Init(chargeId, callback);
            }
            else
            {
                UIManager.mInstance.OpenUI(EnumUIType.PanelNewRoleBuyPanel);
                UIManager.mInstance.GetUIObject(EnumUIType.PanelNewRoleBuyPanel).GetComponent<PanelNewRoleBuyPanel>().Init(chargeId, callback);
            }
            
        }           
        // True is returned on every path, including when no panel was touched.
        return true;
    }
    public void ShowLittleChargeGift()
    {
        if (!DataManager.Instance.isBuyOnePercent)
        {
            // Opened only while the one-percent gift has not been bought.
            UIManager.mInstance.OpenUI(EnumUIType.PanelXiaoTanChuang);
        }
    }
    /// <summary>
    /// Maps gift charge ids to PanelGift kinds (for example, 15 becomes 1) and returns -1 for any
    /// other id.
    /// </summary>
    int GetKind(int chargeId)
    {
        int kind = -1;
        switch (chargeId)
        {
            case 5:
                kind = 4;
                break;
            case 6:
                kind = 2;
                break;
            case 7:
                kind = 5;
                break;
            case 8:
                kind = 3;
                break;
            case 15:
                kind = 1;
                break;
            case 16:
                kind = 10;
                break;
            case 18:
                kind = 12;
                break;
        }
        return kind;
    }
}
