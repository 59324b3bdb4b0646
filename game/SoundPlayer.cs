/*
 * Routes a clip to SoundManager's speak or effect channel each time the object is enabled; a
 * missing clip is skipped, and any other audio type is only logged.
 */
using LSDK;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 控制声音播放
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public AudioType audioType;
    public AudioClip ac;
    void OnEnable()
    {
        if (ac == null)
            return;
        switch (audioType)
        {
            case AudioType.Speak:
                SoundManager.self.SetPlaySpeakAC(ac);
                break;
            case AudioType.Effect:
                SoundManager.self.SetEffectAC(ac);
                break;
            default:
                Debug.Log("记得选择audioType");
                break;
        }             
    }
}
