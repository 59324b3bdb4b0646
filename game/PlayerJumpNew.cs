/*
 * Starts a jump when its object is enabled by writing jump state onto the Player singleton:
 * vertical speed, horizontal movement, gravity curves and, for a second jump, gravity off. The
 * jump values are applied only while Player.jumpCount is 2 or lower, but isGround is cleared every
 * time.
 */
using UnityEngine;
using LSDK;
/// <summary>
/// 跳跃速度用速度来完成， 未采用重力和力量来控制实现跳跃
/// </summary>
public class PlayerJumpNew : MonoBehaviour
{
    public float jumpSpeed;
    public float jumpHorizontalSpeed;
    //跳天最后上升的时候是否移动Z的位置
    public bool isMoveZWithPlayerForward;
    public AnimationCurve PlayerGravityCureDown;
    public AnimationCurve PlayerGravityCureUp;
    //标记是否是在空中的二次跳跃
    public bool IsSecondJump;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        Player.Instance.isGround = false;
        if (Player.Instance.jumpCount <= 2)
        {
            // Skipped when jumpCount is above 2, although isGround has already been set to false.
            Player.Instance.curSpeedY = jumpSpeed;
            if (isMoveZWithPlayerForward)
            {
                // The horizontal speed is signed by facing: positive when the player looks right,
                // negative otherwise.
                Player.Instance.jumpMoveZ = Player.Instance.isLookRight? jumpHorizontalSpeed : -jumpHorizontalSpeed;
            }
            else
            {
                Player.Instance.jumpMoveZ = jumpHorizontalSpeed;
            }
            if (IsSecondJump)
            {
                // Gravity is only switched off here; this component never turns it back on.
                Player.Instance.isGravity = false;
            }
            Player.Instance.gravityCureDown = PlayerGravityCureDown;
            Player.Instance.gravityCureUp = PlayerGravityCureUp;

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
