/*
 * Starts a fresh game and checks the main menu before and after the server switches arrive, ending
 * with no engine exceptions recorded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensMainMenuWithServerSwitchesAndButtons()
    {
        TestGame.Start();
        PanelMain main = TestGame.Panel<PanelMain>(EnumUIType.PanelMain);
        Assert.StartsWith("用户编号:", main.mainmenu_ID.text);
        Assert.False(main.allButton[0].activeSelf);
        Assert.Null(UIManager.Instance.GetUIObject(EnumUIType.PanelLoading));
        TestGame.RunUntil(() => LBaseData.serverDynamicData.Count > 0);
        Assert.Equal("1", LBaseData.serverDynamicData["ShowCjGifts"].ToString());
        // The first button starts hidden, so frames keep running until every button is active.
        TestGame.RunUntil(() => main.allButton.All(b => b.activeSelf));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
