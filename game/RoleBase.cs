using UnityEngine;

/// <summary>
/// One hit: the damage it deals.
/// </summary>
public class AttackParam
{
    public float damage;
}

/// <summary>
/// Extra effect a hit may carry.
/// </summary>
public class SpecialAttack
{
}

/// <summary>
/// Base of everything in a level that has HP and takes hits (the hero, the escorted ship).
/// </summary>
public abstract class RoleBase : MonoBehaviour
{
    protected Transform curTransform;
    protected Animator animator;
    protected Vector3 characterControllerCenter;
    protected float characterControllerHeight;
    protected float characterControllerRadius;
    public float HP = 1000;
    public float curHp = 1000;
    public bool isDead;

    public virtual void ReceiveAttack(AttackParam attackParam, SpecialAttack specialAttack = null)
    {
        if (isDead)
        {
            return;
        }
        curHp -= attackParam.damage;
        if (curHp <= 0)
        {
            curHp = 0;
            isDead = true;
        }
    }
}
