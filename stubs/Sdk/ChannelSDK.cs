// Stand-in for the channel SDK behind LSDKManager.Instance.sdkInstance (channel login and exit).
// Login answers through LAldenia's own login callbacks; ExitGame ends the player loop.
using UnityEngine;

public class ChannelSDK
{
    /// <summary>Channel login: answers success through LAldenia (AnZhi channel "LoginAZSuccess", else the 360 "LoginQHSuccess").</summary>
    public void Login()
    {
        LAldenia.Instance.gameObject.SendMessage(LSDK.LChannelID.Current == "AnZhi" ? "LoginAZSuccess" : "LoginQHSuccess");
    }

    public void ExitGame()
    {
        Debug.Log("ChannelSDK.ExitGame");
        EngineLoop.Quit();
    }
}
