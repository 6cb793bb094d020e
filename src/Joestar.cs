/*
 * A player character with two styles that CharSkill toggles: melee in state 0 and gun in state 1.
 * Each style changes what Attack, JumpAttack and JumpJump do, and the player's MP regeneration. In
 * melee, a move attack throws the reusable ClackerVolley. Until that projectile calls
 * ClackerVolleyBack, no second throw or jump attack is possible. In gun style, shots are paid for
 * in the animation events AnimFire and AnimJumpJumpFire, not when the input arrives. A hit that
 * finds the jj1cd cooldown ready is dodged instead and starts a three-second evasion window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Joestar : PlayerControl
{
    [Header("Joestar")]
    [SerializeField]
    private int                 state;

    [SerializeField]
    private Animator            uiFlag;

    [SerializeField]
    private Damager             damagerAttack;

    [SerializeField]
    private GameObject          moveAttackBullet;
    /// <summary>
    /// Created on the first move attack and reused after that, so at most one clacker exists per
    /// Joestar.
    /// </summary>
    private ClackerVolley       clackerVolley;

    [SerializeField]
    private AudioClip           dryfire;

    [SerializeField]
    private GunnerVelocity      gunnerVelocity;
    [SerializeField]
    private GunnerVelocity      gunnerGrenade;
    private bool                firing;

    [SerializeField]
    private PlayerCD            jj1cd;
    // 闪避
    WaitForSeconds wfs = new WaitForSeconds(3);
    private readonly float     runawayMult = 1.5f;
    [SerializeField]
    private AudioClip           runawaySE;
    private bool                runawaying;
    
    /// <summary>
    /// False from the throw until ClackerVolleyBack, which blocks further move attacks and all jump
    /// attacks in melee style.
    /// </summary>
    private bool                haveClackerVolley = true;

    private void Start()
    {
        uiFlag.SetTrigger("style0");

        jj1cd.Init();
    }

    // 受伤 闪避状态
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A player with no HP left takes no further hits.
        if (CurrentHP <= 0) return false;

        if (runawaying)
        {
            // During the evasion window every hit is ignored, and each one shows a dodge float
            // number.
            FloatImg.Instance.FloatNumber(transform.position, -1, 0);
            return false;
        }

        // Start calls Init, so Work is true whenever the cooldown is ready. The first hit after a
        // cooldown is dodged and opens the window.
        if (jj1cd.Work())
        {
            StartCoroutine(RunawayExit());

            return false;
        }

        return true;
    }

    WaitForSeconds wfsEffect = new WaitForSeconds(0.3f);
    private bool runawayEffect = true;
    /// <summary>
    /// Raises move speed by 1.5 and blocks damage for three seconds. It then undoes the speed
    /// change with the same multiplier and stops the dash trail.
    /// </summary>
    private IEnumerator RunawayExit()
    {
        // 数字
        FloatImg.Instance.FloatNumber(transform.position, -1, 0);

        // SE
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(runawaySE);

        SetMoveSpeed(runawayMult);

        runawaying = true;
        runawayEffect = true;

        // DashTrail loops while runawayEffect stays true, which is why that flag is set first.
        StartCoroutine(DashTrail());

        // 3秒后
        yield return wfs;

        ReMoveSpeed(runawayMult);

        runawaying = false;

        runawayEffect = false;
    }

    private IEnumerator DashTrail()
    {
        // Emits one dash effect every 0.3 s, so about ten over the three-second window.
        while (runawayEffect)
        {
            CommonEffectGunner.Instance.Dash(transform.position, isFacingRight);
            yield return wfsEffect;
        }
    }

    // Attack -> MoveAttack
    // JumpAttack -> JumpFire
    // jj -> ya
    // jj1 -> 2x
    protected override void Attack()
    {
        if (state == 0)
        {
            // A truthy AttackCD means the attack is still cooling down, so the input is dropped.
            if (AttackCD()) return;

            // move state -> move attack
            if (moving && haveClackerVolley)
            {
                if (audioMoveAttack.Length != 0)
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(0, audioMoveAttack.Length)]);

                // The throw only happens while moving with the clacker in hand; otherwise the
                // ordinary melee attack plays.
                SetTriggerMoveAttack();
            }
            else
            {
                if (audioAttack.Length != 0)
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioAttack[Random.Range(0, audioAttack.Length)]);

                SetTriggerAttack();
            }
        }
        else if (state == 1)
        {
            // This only checks MP. AnimFire charges 1 MP per shot while the firing animation runs.
            if (playerMP.EnoughMP(1))
            {
                firing = true;

                animator.SetFloat("firing", 1);
                SetTriggerFire();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(dryfire, transform.position);
            }
        }
    }

    protected override void JumpAttack()
    {
        if (state == 0)
        {
            // While the clacker is out, a jump attack in melee style does nothing.
            if (haveClackerVolley)
            {
                SetTriggerJumpAttack();
            }
        }
        else if (state == 1)
        {
            if (playerMP.EnoughMP(1))
            {
                firing = true;

                animator.SetFloat("firing", 1);
                SetTriggerJumpFire();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(dryfire, transform.position);
            }
        }
    }

    protected override void BButtonUp()
    {
        // Releasing the button ends continuous fire only if fire actually started.
        if (firing)
        {
            firing = false;

            animator.SetFloat("firing", -1);
            SetTriggerIdle();
        }
    }

    protected override void JumpJump()
    {
        if (state == 0)
        {
            SetTriggerJumpJump();

            if (audioJumpJump.Length != 0)
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[0]);

            vy = airJumpVelocity;

            // Each air jump uses up one of the remaining air jumps.
            curAirJumpTime--;
        }
        else if (state == 1)
        {
            // Needs 3 MP up front; AnimJumpJumpFire charges it when the grenade is thrown.
            if (playerMP.EnoughMP(3))
            {
                SetTriggerJumpJump1();  // 两个动作不同
                
                vy = 10;

                curAirJumpTime--;
            }
        }
    }

    protected override void CharSkill()
    {
        if (state == 0)
        {
            state = 1;
            uiFlag.SetTrigger("style1");
            SetFloatState(1);

            // Gun style has no MP regeneration; switching back to melee restores a regen of 3.
            playerMP.SetMpRegen(0);
        }
        else if (state == 1)
        {
            state = 0;
            uiFlag.SetTrigger("style0");
            SetFloatState(0);

            playerMP.SetMpRegen(3);
        }
    }

    private void AnimAttack()
    {
        // Runs at each melee swing, so targets hit by an earlier swing can be hit again.
        damagerAttack.ClearIgnoreList();
    }

    private void AnimMoveAttack()
    {
        haveClackerVolley = false;

        if (!clackerVolley)
        {
            clackerVolley = Instantiate(moveAttackBullet, transform.position, Quaternion.identity).GetComponent<ClackerVolley>();
        }
        else
        {
            clackerVolley.gameObject.transform.position = transform.position;
            clackerVolley.gameObject.SetActive(true);
        }

        // The target is 10 units ahead at the same height. Facing right at x = 4 gives a target of
        // (14, y); facing left gives (-6, y).
        float targetX = isFacingRight ? 10 : -10;
        targetX += transform.position.x;

        clackerVolley.StartMove(this, new Vector2(targetX, transform.position.y));
    }

    public void ClackerVolleyBack()
    {
        haveClackerVolley = true;
    }

    private void AnimFire()
    {
        if (playerMP.EnoughMP(1))
        {
            // The float is truncated toward zero, so the angle is -2 to 2, and 0 comes up about
            // twice as often as the other values.
            gunnerVelocity.shootAngle = (int)Random.Range(-3f, 3f);

            gunnerVelocity.Fire(isFacingRight, null);

            playerMP.CostMP(1);
        }
        else
        {
            // Running out of MP partway through a burst drops the animation back to idle.
            SetTriggerIdle();
        }
    }


    private void AnimJumpJumpFire()
    {
        gunnerGrenade.Fire(isFacingRight, null);

        playerMP.CostMP(3);
    }
}
