// Stand-in for the carrier/billing SDK (operator pay SDK behind LPayment.paySDK). It charges
// nothing: every pay request answers unpaid, unless a test's own call sets TestAnswerPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaySDK
{
    /// <summary>Set only by tests: billing then answers paid.</summary>
    public static bool TestAnswerPaid;
    /// <summary>Names of the charges billing answered paid, oldest first (what the billing side knows of this player).</summary>
    public static readonly List<string> Charged = new List<string>();

    public void SetMobileNet(bool on)
    {
        Debug.Log("PaySDK.SetMobileNet " + on);
    }

    public void InitOperator()
    {
        Debug.Log("PaySDK.InitOperator");
    }

    /// <summary>Asks for a charge; onResult(paid) answers at once.</summary>
    public void Pay(int chargeId, float money, string name, Action<bool> onResult)
    {
        Debug.Log(string.Format("PaySDK.Pay {0} {1} {2}元 -> {3}", chargeId, name, money, TestAnswerPaid ? "paid" : "unpaid"));
        if (TestAnswerPaid)
        {
            Charged.Add(name);
        }
        onResult(TestAnswerPaid);
    }

    public string GetHelp()
    {
        return "游戏帮助：左侧摇杆移动，右侧按钮攻击与释放技能；击败关卡中的敌人可获得金币、钻石与碎片，用于升级角色、宠物与圣器。";
    }

    public string GetAbout()
    {
        return "关于游戏：本游戏计费由运营商代收，如有疑问请联系客服。";
    }

    public bool HaveMoreGame()
    {
        return true;
    }

    public void StartMoreGame()
    {
        Application.OpenURL("http://games.example:8100/bear/index.php?m=Top&a=more");
    }
}
