/*
 * Polnareff extends PlayerControl with a timed dash that overrides vx and vy, an air jump that can
 * spawn jumpJumpStand or use a stronger second jump, and an MP-costing ground skill with an
 * alternate version. When MP is short and guard is unlocked, the skill button raises a one-second
 * frontal guard instead. Upgrade turns on these options from TempData. The private Anim methods
 * carry out the skill's later steps: the countdown UI, firing and TheWorldExit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Polnareff : PlayerControl
{
    [Header("Polnareff")]
    [SerializeField] private StandSilverC standSilver;
    [SerializeField] private GameObject victoryGo;
    [SerializeField] private GameObject ui;
    [SerializeField] private Image fill;
    [SerializeField] private PlayerCD jj1cd;
    [SerializeField] private GameObject jumpJumpStand;

    private bool guard;
    private readonly int spellCost = 100;

    private bool guarding;
    private Coroutine skill3Coroutine;
    private readonly WaitForSeconds wfsSkill3 = new WaitForSeconds(1f);

    private float dur = 8f;

    private bool iggyJump;
    [SerializeField] private GunnerPosition gunnerAvd;
    [SerializeField] private GunnerVelocity gunnerFire;
    private bool avdSpt;


    /// <summary>
    /// Seconds left in the current dash. While positive, it replaces vx, and vy when jumps are not
    /// locked.
    /// </summary>
    private float dashTimer = 0;
    private float dashSpeedX;
    private float dashSpeedY;
    private bool dashFacingRight;


    /// <summary>
    /// Ignores lockHorizontalMove and lockTurn. MoveAnim updates isFacingRight first, so pressing
    /// away from the dash direction ends the dash.
    /// </summary>
    protected override void HorizontalMovement()
    {
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            MoveAnim(1);
            if (dashFacingRight != isFacingRight)
            {
                dashTimer = 0;
            }

            vx = moveSpeed * (-1);
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            MoveAnim(2);
            if (dashFacingRight != isFacingRight)
            {
                dashTimer = 0;
            }

            vx = moveSpeed;
        }
        else
        {
            vx = 0;
            MoveAnim(0);
        }

        // For example, a 0.2 s rightward dash at speed 20 sets vx to 20 each frame until the timer
        // drops to 0 or below.
        if (dashTimer > 0)
        {
            dashTimer -= Time.deltaTime;
            int vxSign = dashFacingRight ? 1 : -1;
            vx = dashSpeedX * vxSign;
        }
    }

    private void StartDash(float dashTime, float speedX, float speedY, bool facingRight)
    {
        dashTimer = dashTime;
        dashSpeedX = speedX;
        dashSpeedY = speedY;
        dashFacingRight = facingRight;
    }

    protected override void VerticalMovement()
    {
        vy = body2D.velocity.y;
        if (!lockJump)
        {
            if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
            {
                //本轮跳跃结束
                if (grounded || graceTimer > 0)
                {
                    Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
                    graceTimer = -1;
                    transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
                    vy = jumpVelocity;
                }
                else if (curAirJumpTime > 0)
                {
                    //半空二段跳
                    JumpJump();
                }
            }
            else if (inputManager.AButton == InputManager.ButtonStates.ButtonUp && freeJump)
            {
                if (vy > 16.7f)
                {
                    vy = 5;
                }
                else if (vy > 12.6f)
                {
                    vy = 3;
                }
                else if (vy > 6.3f)
                {
                    vy = 1;
                }
                else if (vy > 0)
                {
                    vy = 0;
                }
            }
            // Applied after jump handling. A jump press during the JumpAttack dash, whose vertical
            // speed is 0, keeps vy at 0 until the dash ends.
            if(dashTimer>0) vy = dashSpeedY;
        }

        if (vy < -20)
        {
            vy = -20;
        }
    }

    /// <summary>
    /// Any control lock also ends the dash.
    /// </summary>
    public override void CtrlFalse(float dur)
    {
        base.CtrlFalse(dur);
        dashTimer = 0;
    }

    /// <summary>
    /// Checks slots 0 to 7 and applies those marked 1. Slot 6 raises airJumpTimes to 2, which
    /// JumpJump uses for its second-jump branch.
    /// </summary>
    protected override void Upgrade()
    {
        for (int i = 0; i < 8; i++)
        {
            if (TempData.GetPolSkillUnlocked(i) == 1)
            {
                switch (i)
                {
                    case 0:
                        MaximumHP += 30;

                        break;
                    case 1:
                        playerMP.SetMpRegen(5);
                        break;
                    case 2:
                        playerMP.UpdataMP(100);
                        break;
                    case 3:
                        guard = true;
                        break;
                    case 4:
                        dur = 12;
                        break;
                    case 5:
                        jj1cd.Init();
                        break;
                    case 6:
                        iggyJump = true;
                        airJumpTimes = 2;
                        break;
                    case 7:
                        avdSpt = true;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Blocks a hit only when the unit faces the attacker, the damage is under 15 and the guard
    /// second is running. For example, 14 damage from the front is blocked, but 15 is not.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0) return false;

        //蓝色皇冠
        if (IsFacingV2(attackerV2) && damage < 15 && guarding)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
            return false;
        }

        return true;
    }

    protected override void JumpAttack()
    {
        base.JumpAttack();
        // The dash starts even when the base call was stopped by the attack cooldown.
        StartDash(0.2f, 20f, 0, isFacingRight);
    }

    /// <summary>
    /// With iggyJump, the first air jump at count 2 is PolJJ, and the second at count 1 calls
    /// IggyJump with vy 25. Without it, every air jump is PolJJ.
    /// </summary>
    protected override void JumpJump()
    {
        if (AttackCD()) return;

        if (iggyJump)
        {
            if (curAirJumpTime == 2)
            {
                PolJJ();
            }
            else if (curAirJumpTime == 1)
            {
                if (audioJumpJump.Length != 0)
                {
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[0]);
                }
                standSilver.IggyJump();
                vy = 25;
            }
        }
        else
        {
            PolJJ();
        }

        curAirJumpTime--;
    }

    private void PolJJ()
    {
        // The object is spawned only when Work returns true and is mirrored to the facing. The
        // jump itself always happens.
        if (jj1cd.Work())
        {
            if (isFacingRight)
            {
                Instantiate(jumpJumpStand, transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(jumpJumpStand, transform.position, Quaternion.Euler(new Vector3(0, 180, 0)));
            }
        }

        SetTriggerJumpJump();
        vy = airJumpVelocity;
        if (playerStand != null)
        {
            playerStand.SetTriggerJumpJump(isFacingRight);
        }
    }

    protected override void CharSkill()
    {
        // audioSpell needs at least four clips. With enough MP but airborne, nothing happens, not
        // even the guard. The alternate version stops GameTimer, and AnimEnd restarts it.
        if (playerMP.EnoughMP(spellCost))
        {
            if (!grounded) return;

            if (avdSpt)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[1]);
                SetTriggerCombo();
                playerStand.SetTriggerSpell1(isFacingRight);
                playerMP.CostMP(spellCost);
                TheWorld();
                Singleton<GameTimer>.Instance.Timing(false);
                gunnerAvd.Fire(isFacingRight, null);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
                SetTriggerSpell();
                playerStand.SetTriggerSpell(isFacingRight);
                playerMP.CostMP(spellCost);
            }
        }
        else if (guard)
        {
            if (AttackCD()) return;
            standSilver.Guard();
            // Restarting the guard coroutine gives each new guard a full second.
            if (skill3Coroutine != null) StopCoroutine(skill3Coroutine);
            skill3Coroutine = StartCoroutine(Spell1());
        }
        else
        {
            playerMP.MpSliderBlink();
        }
    }

    private IEnumerator Spell1()
    {
        guarding = true;
        yield return wfsSkill3;
        guarding = false;
    }

    private void AnimSpell()
    {
        StartCoroutine(SetGhost());
    }

    /// <summary>
    /// The fill shrinks from 1 to 0 over dur, which is 8 s or 12 s after the upgrade. For example,
    /// with 2 s of 8 left, the fill is 0.25.
    /// </summary>
    private IEnumerator SetGhost()
    {
        ui.SetActive(true);

        standSilver.Spell(true, avdSpt);

        float cdValue = dur;

        while (cdValue > 0f)
        {
            fill.fillAmount = cdValue / dur;
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0f);
            yield return null;
        }

        ui.SetActive(false);
        standSilver.Spell(false, avdSpt);
    }

    private void AnimAvdAnswer()
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[2]);
    }

    private void AnimFire()
    {
        // The integer Random.Range excludes 30, so the angle runs from 150 to 179.
        gunnerFire.shootAngle = 150 + Random.Range(0, 30);
        gunnerFire.Fire(isFacingRight, null);
    }

    /// <summary>
    /// Resumes the game timer and calls TheWorldExit, then starts the same countdown that AnimSpell
    /// starts.
    /// </summary>
    private void AnimEnd()
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[3]);
        Singleton<GameTimer>.Instance.Timing(true);
        TheWorldExit();
        StartCoroutine(SetGhost());
    }

    private void AnimVictory()
    {
        Instantiate(victoryGo, transform.position, Quaternion.identity);
    }
}
