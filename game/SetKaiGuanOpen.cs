/*
 * When enabled, it plays "Open" or "Close" on every organ animation of the player's organ target,
 * and can play the switch sound. Opening happens only when the player is at the organ position and
 * this component has isClose set. Closing happens only when the player is away and isClose is
 * clear. Otherwise nothing runs.
 */
using UnityEngine;

public class SetKaiGuanOpen : MonoBehaviour
{
    public bool isClose;
    // Use this for initialization
    void OnEnable()
    {
        if (Player.Instance.organTf.isHaveAnima)
        {
            if (Player.Instance.isOrganPosition)
            {
                if (isClose)
                {
                    for (int i = 0; i < Player.Instance.organTf.organAnimas.Length; i++)
                    {
                        Player.Instance.organTf.organAnimas[i].Play("Open");
                    }
                    // The switch sound is played here only when the organ does not already play it
                    // on animation start.
                    if (!Player.Instance.organTf.isStartAnimaPlayAudio)
                    {
                        SoundManager.self.SetEffectAC(Player.Instance.organTf.kaiGuanAudio);
                    }
                }

            }
            else
            {
                if (!isClose)
                {
                    for (int i = 0; i < Player.Instance.organTf.organAnimas.Length; i++)
                    {
                        Player.Instance.organTf.organAnimas[i].Play("Close");
                    }
                    if (!Player.Instance.organTf.isStartAnimaPlayAudio)
                    {
                        SoundManager.self.SetEffectAC(Player.Instance.organTf.kaiGuanAudio);
                    }
                }
            }
        }
    }
}
