using System;
using UnityEngine;

/// <summary>
/// Hero animation states the level code asks for.
/// </summary>
public enum PlayerStateType
{
    Idle,
    Win
}

/// <summary>
/// The switch ("机关") the hero stands at: its animations and sound.
/// </summary>
[Serializable]
public class OrganInfo
{
    public bool isHaveAnima;
    public Animator[] organAnimas;
    public bool isStartAnimaPlayAudio;
    public AudioClip kaiGuanAudio;
}

/// <summary>
/// The hero in a level. Only the state other parts read or set is here: HP, the jump and gravity
/// values PlayerJumpNew hands over, the switch at hand, and the win pose and camera.
/// Prefab: Resources/Scene/Player.
/// </summary>
public class Player : RoleBase
{
    public static Player Instance;

    public bool isGround = true;
    public int jumpCount;
    public float curSpeedY;
    public float jumpMoveZ;
    public bool isLookRight = true;
    public bool isGravity = true;
    public AnimationCurve gravityCureDown;
    public AnimationCurve gravityCureUp;
    public bool isOrganPosition;
    public OrganInfo organTf;
    public GameObject winCamera;

    /// <summary>
    /// Full HP of the hero for this run; curHp / HpBase is the share left.
    /// </summary>
    public float HpBase
    {
        get { return HP; }
        set { HP = value; }
    }

    void Awake()
    {
        Instance = this;
        curTransform = transform;
        animator = GetComponentInChildren<Animator>();
        SetWinCameraHide();
    }

    public void SetAnimation(PlayerStateType state)
    {
        if (animator != null)
        {
            animator.Play(state.ToString());
        }
        if (state == PlayerStateType.Win && winCamera != null)
        {
            winCamera.SetActive(true);
        }
    }

    public void SetWinCameraHide()
    {
        if (winCamera != null)
        {
            winCamera.SetActive(false);
        }
    }
}
