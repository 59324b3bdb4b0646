/*
 * A ship that must be guarded in Guard levels. On enable it disables itself unless the selected
 * chapter's first goal is Guard; otherwise it sets its HP from its level and registers with
 * LevelManger. Incoming damage turns on staged hurt effects and, at zero HP, swaps in hurt
 * materials. SetWin plays the fly animation with a win camera, which Update hides once that
 * animation ends, and OnDisable restores the materials and effects.
 */
using UnityEngine;

public class SpaceShip :RoleBase
{
    CharacterController moveControl;
    AnimatorStateInfo stateInfo;

    public int shipLevel;
    public float baseHp = 10000;
    public float hpAddWithLv = 5000;
    public SkinAbout[] skinAbout;
    /// <summary>
    /// 0--80%  1--50%    2--0
    /// </summary>
    public Transform[] hurtEffects = new Transform[2];

    public GameObject winCamera;

    [System.Serializable]
    public class SkinAbout
    {
        public MeshRenderer bodyskinnes;
        public Material normalMaterial;
        public Material hurtMaterial;
    }

    void Awake()
    {
        curTransform = transform;
        if (moveControl == null)
        {
            moveControl = GetComponent<CharacterController>();
        }
        animator = GetComponentInChildren<Animator>();
        // The controller's center, height and radius are multiplied by the x scale only.
        characterControllerCenter = moveControl.center*curTransform.localScale.x;
        characterControllerHeight = moveControl.height*curTransform.localScale.x;
        characterControllerRadius = moveControl.radius*curTransform.localScale.x;

    }

    void Update()
    {        
        stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // The win camera is hidden once the Fly state has played through one full cycle.
        if(stateInfo.IsName("Fly")&&stateInfo.normalizedTime>=1f&&winCamera)
        {
            winCamera.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        if(LevelManger.Instance.levelInfors[DataManager.Instance.selectChapterI].levelGoals[0].chapterGoalType!=ChapterGoalType.Guard)
        {
            gameObject.SetActive(false);
            return;
        }
        // For example, shipLevel 2 gives 10000 + 2 * 5000 = 20000 HP with the default values.
        HP = baseHp + shipLevel * hpAddWithLv;
        curHp = HP;
        LevelManger.Instance.spaceShip = this;
        animator.Play("Idle");
        isDead = false;
    }

    /// <summary>
    /// 0--80%  1--50%    2--0
    /// </summary>
    /// <param name="attackParam"></param>
    /// <param name="specialAttack"></param>
    public override void ReceiveAttack(AttackParam attackParam, SpecialAttack specialAttack = null)
    {
        // Once dead, further attacks are ignored.
        if (isDead)
            return;
        curHp -= attackParam.damage;        
        // Because of the else-if, at most one of the two thresholds is handled per hit. For
        // example, with 20000 HP, a single hit down to 9000 turns on effect 0 only, and effect 1
        // waits for the next hit.
        if (curHp <= HP * 0.8f&& !hurtEffects[0].gameObject.activeSelf)
        {
            hurtEffects[0].gameObject.SetActive(true);
        }
        else if(curHp <= HP * 0.5f&& !hurtEffects[1].gameObject.activeSelf)
        {
            hurtEffects[1].gameObject.SetActive(true);
        }
        // At zero or below, the ship is marked dead, the last effect is shown and every skin
        // switches to its hurt material.
        if(curHp<=0)
        {
            isDead = true;
            hurtEffects[2].gameObject.SetActive(true);
            for(int i=0;i<skinAbout.Length;i++)
            {
                skinAbout[i].bodyskinnes.material = skinAbout[i].hurtMaterial;
            }
        }
           
    }
    void OnDisable()
    {
        // Resets materials and hides all effects so the next enable starts undamaged.
        for (int i = 0; i < skinAbout.Length; i++)
        {
            skinAbout[i].bodyskinnes.material = skinAbout[i].normalMaterial;
        }
        for (int i = 0; i < hurtEffects.Length; i++)
        {
            hurtEffects[i].gameObject.SetActive(false);
        }
    }
    public void SetWin()
    {
        animator.Play("Fly");
        if (winCamera)
        {
            winCamera.gameObject.SetActive(true);
        }
    }
}
