using System;
using UnityEngine;

/// <summary>
/// Animation states of a hero model in the select scene. OnlyIdle holds the model still while the
/// upgrade view is open; the show moves go back to Idle once played.
/// </summary>
public enum UiPlayerState
{
    OnlyIdle,
    Idle,
    ShowTime,
    FlyUp,
    ShowWing,
    Attack
}

/// <summary>
/// One hero model of the 3D select scene, with the weapons it can hold.
/// </summary>
public class UiPlayer : MonoBehaviour
{
    public Animator animator;
    public GameObject[] weapons;
    [NonSerialized]
    public UiPlayerState playerStateEnum = UiPlayerState.Idle;

    public AnimatorStateInfo curAnimatorStateInfo
    {
        get { return animator.GetCurrentAnimatorStateInfo(0); }
    }

    void OnEnable()
    {
        SetAnimParam(playerStateEnum == UiPlayerState.OnlyIdle ? UiPlayerState.OnlyIdle : UiPlayerState.Idle);
    }

    void Update()
    {
        // A show move plays once, then the model goes back to Idle.
        if (playerStateEnum > UiPlayerState.Idle && curAnimatorStateInfo.normalizedTime >= 1f)
        {
            SetAnimParam(UiPlayerState.Idle);
        }
    }

    public void SetAnimParam(UiPlayerState state)
    {
        playerStateEnum = state;
        animator.Play(state.ToString());
    }
}
