/*
 * Runs a player-controlled unit frame by frame. Update checks the ground and the jump grace timer
 * first. While control and timeScale1 are both true, it turns button input into vx and vy and
 * writes them to the Rigidbody2D. Jump, attack and skill presses go to virtual hooks that
 * subclasses override, and attacks are mirrored to an optional PlayerStand. Other code locks
 * control through CtrlFalse with a duration, where -1 means until CtrlTrue, and can freeze physics
 * through RigidbodyKinematic. Pulls, knockbacks, spells, death and victory combine these locks
 * with invulnerability calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : Unit
{
    [Header("PlayerControl")]
    [SerializeField] private CharName charName;
    /// <summary>
    /// Each audio array may be empty. Playback picks a random entry only when the array has at
    /// least one clip.
    /// </summary>
    [SerializeField] private AudioClip[] audioVictory ;
    [SerializeField] private AudioClip[] audioVictoryPerfect;
    [SerializeField] private AudioClip[] audioDeath;
    [SerializeField] private AudioClip[] audioDamage;
    [SerializeField] private AudioClip[] audioDamageL;
    [SerializeField] protected AudioClip[] audioAttack;
    [SerializeField] protected AudioClip[] audioMoveAttack;
    [SerializeField] protected AudioClip[] audioJumpAttack;
    [SerializeField] protected AudioClip[] audioJumpJump;
    [SerializeField] protected AudioClip[] audioSpell;
    [SerializeField] protected AudioClip[] audioSpellAir;

    [Header("Move")]
    [SerializeField] private Transform[] groundCheck;
    private AudioClip groundSfx;

    [Header("Jump")]
    [SerializeField] protected float jumpVelocity = 20;
    protected bool moving;
    protected float vx;
    protected bool grounded;
    private bool preGrounded;
    [SerializeField] protected float airJumpVelocity = 10;
    /// <summary>
    /// On each landing, Ground copies this into curAirJumpTime, and each air jump decrements
    /// curAirJumpTime.
    /// </summary>
    protected int airJumpTimes = 1;
    protected int curAirJumpTime;
    protected float vy;
    /// <summary>
    /// A ground jump is still allowed for this many seconds after leaving the ground. graceTimer
    /// counts this down.
    /// </summary>
    private readonly float graceJumpTime = 0.1f;
    /// <summary>
    /// RejumpVelocity restores jumpVelocity to this fixed 20, not to the value set in the
    /// inspector.
    /// </summary>
    private readonly float initJumpVelocity = 20;

   
    /// <summary>
    /// Read from the options in Awake. When true, releasing A cuts the upward speed.
    /// </summary>
    protected bool freeJump;

    protected float graceTimer;



    [Header("Attack")]
    [SerializeField] protected PlayerMP playerMP;
    public PlayerStand playerStand;

    /// <summary>
    /// These locks are set by subclasses. lockHorizontalMove zeroes vx, lockTurn ignores input
    /// against the facing, and lockJump skips jump input.
    /// </summary>
    protected bool lockHorizontalMove;
    protected bool lockTurn;
    protected bool lockJump;
    protected bool lockAttack;

    /// <summary>
    /// False while a control lock is in force. Update then skips all input and leaves the body's
    /// velocity to physics.
    /// </summary>
    private bool control = true;
    private bool timeScale1 = true;
    /// <summary>
    /// Set to false only while PlayerSpellAir is active.
    /// </summary>
    private bool catchable = true;

    protected InputManager inputManager;
    protected Rigidbody2D body2D;

    /// <summary>
    /// Keeps PullIE looping until the target is reached.
    /// </summary>
    private bool pulling;

    private Vector2 beKnockbackOffset = new Vector2(0, 0.5f);
    private bool beKnockbackPlayerLeft;

    /// <summary>
    /// Holds the single pending unfreeze timer, so that a new freeze can cancel it.
    /// </summary>
    private Coroutine RigidbodyDynamicCoroutine;


    private readonly WaitForSeconds attackWFS = new WaitForSeconds(0.33f);
    private bool _attackCD;

    #region 角色名
    /// <summary>
    /// Only compared in Abysm.
    /// </summary>
    private enum CharName
    {
        jot,
        kak,
        pol,
        avd,
        dio,
        tan,
        jln,
        jos,
        gac,
        bom,
        jnt
    }
    #endregion



    /// <summary>
    /// Needs a GameObject named Control that carries an InputManager, and a Rigidbody2D on this
    /// object. Update uses both every frame.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        inputManager = GameObject.Find("Control").GetComponent<InputManager>();
        body2D = GetComponent<Rigidbody2D>();
        groundSfx = Resources.Load<AudioClip>("Audio/ground");
        freeJump = PersistentSingleton<ReadAllText>.Instance.Options().FreeJump;
    }

    public override void Update()
    {
        base.Update();

        // Ground runs before Grace, so a frame that detects ground also refills the grace timer
        // before VerticalMovement checks it.
        Ground();
        Grace();

        if (control && timeScale1)
        {
            HorizontalMovement();
            VerticalMovement();

            if (inputManager.BButton == InputManager.ButtonStates.ButtonDown)
            {
                BButtonDown();
            }

            if (inputManager.BButton == InputManager.ButtonStates.ButtonUp)
            {
                BButtonUp();
            }

            if (inputManager.CButton == InputManager.ButtonStates.ButtonDown)
            {
                CButtonDown();
            }

            // This line is skipped while control is off. A velocity set by a knockback or by Death
            // is then left to physics instead of being overwritten.
            body2D.velocity = new Vector2(vx, vy);
        }
        // Updated even without control, so the vertical animation still follows a knockback or a
        // fall.
        SetFloatVertical(body2D.velocity.y);
    }

    private void Ground()
    {
        // Either linecast hitting the Platforms layer counts as grounded.
        grounded = Physics2D.Linecast(transform.position, groundCheck[0].position, 1 << LayerMask.NameToLayer("Platforms")) || Physics2D.Linecast(transform.position, groundCheck[1].position, 1 << LayerMask.NameToLayer("Platforms"));
        SetBoolGrounded(grounded);
        // Runs only on the first grounded frame after being airborne. It restores the air jumps
        // and plays the landing effect and sound once.
        if (grounded && !preGrounded)
        {
            curAirJumpTime = airJumpTimes;
            Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
            PersistentSingleton<SoundManager>.Instance.PlaySE(groundSfx, transform.position);
        }
        preGrounded = grounded;
    }

    /// <summary>
    /// graceTimer stays at 0.1 while grounded and counts down in the air. For example, at 60 frames
    /// per second a ground jump is still accepted for about six frames after walking off a ledge.
    /// </summary>
    private void Grace()
    {
        if (grounded)
        {
            graceTimer = graceJumpTime;
        }
        else
        {
            graceTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Left wins when both directions are held. With lockTurn set, pressing against the facing
    /// returns before vx is assigned, so vx keeps its value from the previous frame.
    /// </summary>
    protected virtual void HorizontalMovement()
    {
        if (lockHorizontalMove)
        {
            vx = 0;
        }
        else
        {
            if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
            {
                if (lockTurn && isFacingRight) return;
                MoveAnim(1);
                vx = moveSpeed * (-1);
            }
            else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
            {
                if (lockTurn && !isFacingRight) return;
                MoveAnim(2);
                vx = moveSpeed;
            }
            else
            {
                vx = 0;
                MoveAnim(0);
            }
        }
    }

    /// <summary>
    /// 1 faces left and 2 faces right, and both set the move float to 1. 0 marks the unit as
    /// standing. Any other value changes nothing.
    /// </summary>
    protected virtual void MoveAnim(int i)
    {
        switch (i)
        {
            case 0:
                moving = false;
                SetFloatMove(0);
                break;
            case 1:
                moving = true;
                SetFloatMove(1);
                SetFacingRight(false);
                break;
            case 2:
                moving = true;
                SetFloatMove(1);
                SetFacingRight(true);
                break;
        }
    }

    protected virtual void VerticalMovement()
    {
        // Starts from the physics vertical speed, so gravity and impulses set elsewhere carry over
        // into this frame.
        vy = body2D.velocity.y;

        if (!lockJump)
        {
            if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
            {
                //本轮跳跃结束
                if (grounded || graceTimer > 0)
                {
                    Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
                    // Setting the timer to -1 closes the grace window. A second press while
                    // airborne then uses an air jump instead of another ground jump.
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
                // The release cut works in bands. For example, releasing at vy 14 lands in the
                // 12.6 band and leaves vy at 3. A falling speed is kept unchanged.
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
        }

        // Falling speed is capped at 20 downward, whichever branch ran.
        if (vy < -20)
        {
            vy = -20;
        }
    }

    /// <summary>
    /// Does nothing once HP is 0 or below. Only the vertical speed is replaced. Because
    /// VerticalMovement reads body2D.velocity.y on the next frame, the bounce carries on under
    /// normal control.
    /// </summary>
    public void Jumper(float y)
    {
        if(CurrentHP<=0)return;
        body2D.velocity = new Vector2(body2D.velocity.x, y);
    }

    /// <summary>
    /// A 180-degree turn around Y mirrors the whole object, including its children.
    /// </summary>
    public void SetFacingRight(bool b)
    {
        if (b)
        {
            transform.rotation = Quaternion.Euler(Vector3.zero);
            isFacingRight = true;
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            isFacingRight = false;
        }
    }

    protected virtual void JumpJump()
    {
        // Shares the attack cooldown. An air jump within 0.33 s of an attack is ignored and keeps
        // curAirJumpTime.
        if (AttackCD()) return;

        SetTriggerJumpJump();
        if (audioJumpJump.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[Random.Range(0, audioJumpJump.Length)]);
        }
        vy = airJumpVelocity;
        curAirJumpTime--;
        if (playerStand != null)
        {
            playerStand.SetTriggerJumpJump(isFacingRight);
        }
    }

    private void BButtonDown()
    {
        if (grounded)
        {
            Attack();
        }
        else
        {
            JumpAttack();
        }
    }

    /// <summary>
    /// A moving attack plays its clip and the stand trigger but sets no trigger on this unit's own
    /// animator. A standing attack sets all three.
    /// </summary>
    protected virtual void Attack()
    {
        if (AttackCD()) return;

        if (moving)
        {
            if (audioMoveAttack.Length != 0)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(0, audioMoveAttack.Length)]);
            }
            if (playerStand != null)
            {
                playerStand.SetTriggerMoveAttack(isFacingRight);
            }
        }
        else
        {
            SetTriggerAttack();
            if (audioAttack.Length != 0)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioAttack[Random.Range(0, audioAttack.Length)]);
            }

            if (playerStand != null)
            {
                playerStand.SetTriggerAttack(isFacingRight);
            }
        }
    }

    protected virtual void JumpAttack()
    {
        if (AttackCD()) return;
        SetTriggerJumpAttack();
        if (audioJumpAttack.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpAttack[Random.Range(0, audioJumpAttack.Length)]);
        }
        if (playerStand != null)
        {
            playerStand.SetTriggerJumpAttack(isFacingRight);
        }
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    protected virtual void BButtonUp()
    {
    }

    private void CButtonDown()
    {
        CharSkill();
    }

    /// <summary>
    /// Empty hook for subclasses. Subclasses override it to run the C button skill.
    /// </summary>
    protected virtual void CharSkill()
    {
    }

    /// <summary>
    /// Enter and exit calls must come in pairs. Enter adds InvulnerableOn(1) and a control lock
    /// with no time limit. Exit removes both.
    /// </summary>
    public void PlayerSpell(bool enter)
    {
        if (enter)
        {
            InvulnerableOn(1);
            PlayerCtrlFalse(-1);
        }
        else
        {
            InvulnerableOff(1);
            CtrlTrue();
        }
    }

    /// <summary>
    /// Like PlayerSpell, but it also freezes the body with no unfreeze timer and clears catchable
    /// until the exit call.
    /// </summary>
    public void PlayerSpellAir(bool enter)
    {
        if (enter)
        {
            InvulnerableOn(1);
            PlayerCtrlFalse(-1);
            RigidbodyKinematic(-1);
            catchable = false;
        }
        else
        {
            InvulnerableOff(1);
            CtrlTrue();
            RigidbodyDynamic();
            catchable = true;
        }
    }

    public bool Catchable()
    {
        return catchable;
    }

    /// <summary>
    /// Restores control only in the normal state. After Victory sets gameover, control stays off.
    /// The idle trigger fires only while HP is above 0.
    /// </summary>
    public override void CtrlTrue()
    {
        if (charState == CharState.normal)
        {
            if (CurrentHP > 0)
            {
                SetTriggerIdle();
            }

            
            control = true;

        }
    }

    /// <summary>
    /// -1 means no time limit and always replaces the timer; any other time only lengthens it,
    /// never shortens it, and leaves a running -1 lock alone.
    /// </summary>
    public override void CtrlFalse(float dur)
    {
        // For example, with controlFalseTimer at 0.3, a call with 2 raises it to 2, while a call
        // with 0.1 keeps 0.3.
        if (dur == -1)
        {
            controlFalseTimer = dur;
        }
        else if (dur > controlFalseTimer && (control || controlFalseTimer != -1))
        {
            controlFalseTimer = dur;
        }

        // Velocity is zeroed on every call. Callers that set a launch velocity must do so after
        // this call.
        RigidbodyVelocity0();
        control = false;
    }

    /// <summary>
    /// Stops everything for dur seconds. Control, physics, animation speed and MP regeneration are
    /// each paused and released by their own timer. Velocity is zeroed after the switch to
    /// kinematic, so the body stays in place.
    /// </summary>
    public void BeTheWorld(float dur)
    {
        PlayerCtrlFalse(dur);
        RigidbodyKinematic(dur);
        RigidbodyVelocity0();
        AnimatorSpeed0(dur);
        MpSetRegeningF(dur);
    }

    /// <summary>
    /// Goes through the virtual CtrlFalse, so subclass overrides such as dash cancelling also run.
    /// </summary>
    protected void PlayerCtrlFalse(float dur)
    {
        CtrlFalse(dur);
    }

    #region PlayerGetDamageCtrlFalse
    public enum PlayerGetDamageCtrlFalseDur
    {
        normal,
        light
    }

    /// <summary>
    /// Any value other than light gets the 0.3 s lock.
    /// </summary>
    public void PlayerGetDamageCtrlFalse(PlayerGetDamageCtrlFalseDur dur)
    {
        if (dur == PlayerGetDamageCtrlFalseDur.normal)
        {
            PlayerCtrlFalse(0.3f);
        }
        else if (dur == PlayerGetDamageCtrlFalseDur.light)
        {
            PlayerCtrlFalse(0.01f);
        }
        else
        {
            PlayerCtrlFalse(0.3f);
        }
    }


    #endregion

    /// <summary>
    /// A type 1 pull is skipped while invulnerable, but type 0 always runs. Control and physics are
    /// locked with no timer, and PullIE releases both on arrival.
    /// </summary>
    public void Pull(int type, Vector2 v2, float ms)
    {
        if (type == 1 && ReturnInvulnerable())
        {
            return;
        }

        pulling = true;
        PlayerCtrlFalse(-1);
        RigidbodyKinematic(-1);
        RigidbodyVelocity0();
        SetTriggerDamage();
        StartCoroutine(PullIE(type, v2, ms));
    }

    /// <summary>
    /// Moves ms units per second toward the target. For example, with ms 5 at 60 frames per second,
    /// the step is about 0.083 per frame. MoveTowards lands exactly on the target, so the Epsilon
    /// test is reached. Type 0 then removes invulnerability 2 and calls IggyEnd, and type 1 shakes
    /// the camera.
    /// </summary>
    private IEnumerator PullIE(int type, Vector2 targetV2, float ms)
    {
        while (pulling)
        {
            if (Vector2.Distance(transform.position, targetV2) > Mathf.Epsilon)
            {
                transform.position = Vector2.MoveTowards(transform.position, targetV2, ms * Time.deltaTime);
            }
            else
            {
                CtrlTrue();
                RigidbodyDynamic();
                pulling = false;
                if (type == 0)
                {
                    InvulnerableOff(2);
                    Singleton<AbysmManager>.Instance.IggyEnd();
                }
                else if (type == 1)
                {
                    CameraShake(0.2f, 0.05f);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Pushes the unit away from the attacker's x: left of the attacker gives (-20, 20), otherwise
    /// (20, 20). The control lock comes first because it zeroes velocity, and it keeps Update from
    /// overwriting the push.
    /// </summary>
    public override void BeKnockback(float attackerPositionX)
    {
        PlayerCtrlFalse(2);
        PlayerAnimDamage(AnimDmg.damage1);
        Offset(beKnockbackOffset);
        beKnockbackPlayerLeft = transform.position.x < attackerPositionX;
        RigidbodyVelocityV2(new Vector2(beKnockbackPlayerLeft ? -20 : 20, 20));
    }

    /// <summary>
    /// Pushes the unit in the attacker's facing direction. Type 1 gives (±10, 10) with a 1 s lock,
    /// and type 2 gives (±5, 25) with a 1.5 s lock. Other types only play the animation and apply
    /// the lift.
    /// </summary>
    public override void BeKnockback(bool attackerIsFacingRight, int type)
    {
        PlayerAnimDamage(AnimDmg.damage1);
        Offset(beKnockbackOffset);
        if (type == 1)
        {
            PlayerCtrlFalse(1.0f);
            RigidbodyVelocityV2(new Vector2(attackerIsFacingRight ? 10 : -10, 10));
        }
        else if (type == 2)
        {
            PlayerCtrlFalse(1.5f);
            RigidbodyVelocityV2(new Vector2(attackerIsFacingRight ? 5 : -5, 25));
        }
    }

    /// <summary>
    /// Ignored when HP is 0 or below. With zero abysm times left, the unit dies. Otherwise the four
    /// listed names, or abysm type 1, are pulled to v2 at speed 5 while invulnerable, and every
    /// other case dies.
    /// </summary>
    public void Abysm(Vector2 v2)
    {
        if (CurrentHP <= 0)return;
        if (Singleton<AbysmManager>.Instance.GetAbysmTimes() == 0)
        {
            UpdataHPdeath();
        }
        else
        {
            if (charName == CharName.jot
                || charName == CharName.kak
                || charName == CharName.pol
                || charName == CharName.avd
                || Singleton<AbysmManager>.Instance.GetAbysmType() == 1)
            {
                Pull(0, v2, 5f);
                InvulnerableOn(2);
                Singleton<AbysmManager>.Instance.IggyStart(this);
            }
            else
            {
                UpdataHPdeath();
            }
        }
    }

    /// <summary>
    /// -1 keeps the body frozen until RigidbodyDynamic is called; any other time restarts a single
    /// unfreeze timer. Either stops the running one.
    /// </summary>
    public void RigidbodyKinematic(float dur)
    {
        body2D.bodyType = RigidbodyType2D.Kinematic;
        // Stopping the older timer first means an earlier, shorter freeze cannot unfreeze the body
        // during a newer freeze.
        if (RigidbodyDynamicCoroutine != null) StopCoroutine(RigidbodyDynamicCoroutine);
        if (dur != -1)
        {
            RigidbodyDynamicCoroutine = StartCoroutine(RigidbodyDynamic(dur));
        }
    }

    private IEnumerator RigidbodyDynamic(float dur)
    {
        yield return new WaitForSeconds(dur);
        RigidbodyDynamic();
    }

    private void RigidbodyDynamic()
    {
        body2D.bodyType = RigidbodyType2D.Dynamic;
    }

    public void RigidbodyVelocity0()
    {
        body2D.velocity = new Vector2(0, 0);
    }

    /// <summary>
    /// Each call starts its own timer. Overlapping calls resume animation when the earliest timer
    /// ends, for example a 2 s call at t=0 and another at t=1 both end at t=2.
    /// </summary>
    public void AnimatorSpeed0(float dur)
    {
        animator.speed = 0;
        StartCoroutine(AnimatorSpeed1(dur));
    }

    private IEnumerator AnimatorSpeed1(float dur)
    {
        yield return new WaitForSeconds(dur);
        animator.speed = 1;
    }

    /// <summary>
    /// Moves the transform directly, outside the physics step.
    /// </summary>
    public void Offset(Vector2 v2)
    {
        transform.position = new Vector2(transform.position.x + v2.x, transform.position.y + v2.y);
    }

    public void RigidbodyVelocityV2(Vector2 v2)
    {
        body2D.velocity = v2;
    }

    #region PlayerAnimDamage
    /// <summary>
    /// none leaves the animator untouched.
    /// </summary>
    public enum AnimDmg
    {
        damage,
        none,
        damage1,
    }

    public void PlayerAnimDamage(AnimDmg animDmg)
    {
        switch (animDmg)
        {
            case AnimDmg.none:
                break;
            case AnimDmg.damage:
                SetTriggerDamage();
                break;
            case AnimDmg.damage1:
                SetTriggerDamage1();
                break;
        }
    }
    #endregion

    /// <summary>
    /// Locks control for 3 s and shows the unit standing.
    /// </summary>
    public void Cutscene()
    {
        PlayerCtrlFalse(3);
        SetFloatMove(0);
    }

    /// <summary>
    /// While false, Update skips input as it does under a control lock, but controlFalseTimer is
    /// not touched.
    /// </summary>
    public void TimeScale1(bool time1)
    {
        timeScale1 = time1;
    }

    public void MpSetRegeningF(float dur)
    {
        MpSetRegening(false);
        StartCoroutine(MpSetRegeningT(dur));
    }

    private IEnumerator MpSetRegeningT(float dur)
    {
        yield return new WaitForSeconds(dur);
        MpSetRegening(true);
    }

    protected void MpSetRegening(bool b)
    {
        playerMP.SetRegening(b);
    }

    /// <summary>
    /// Damage above 15 uses the heavy clips when that array has any. Otherwise it uses the normal
    /// clips, so 20 damage with an empty audioDamageL still plays audioDamage. Unless
    /// unInvulnerable is set, the unit is invulnerable for 0.5 s.
    /// </summary>
    public override void GetDamagePlayer(int dmg, bool unInvulnerable)
    {
        if (dmg > 15 && audioDamageL.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioDamageL[Random.Range(0, audioDamageL.Length)]);
        }
        else
        {
            if (audioDamage.Length != 0)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioDamage[Random.Range(0, audioDamage.Length)]);
            }
        }
        if (!unInvulnerable)
        {
            float delay = 0.5f;
            InvulnerableOn(0);
            StartCoroutine(InvulnerableFalse(delay));
        }
    }

    private IEnumerator InvulnerableFalse(float delay)
    {
        yield return new WaitForSeconds(delay);
        InvulnerableOff(0);
    }

    /// <summary>
    /// The control lock zeroes velocity before the launch is set. Dynamic physics is restored so a
    /// frozen body still falls, and facing right launches the unit to x -5. onLose runs only if it
    /// has subscribers.
    /// </summary>
    public override void Death()
    {
        base.Death();
        if (audioDeath.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioDeath[Random.Range(0, audioDeath.Length)]);
        }
        transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
        SetTriggerDamage1();
        PlayerCtrlFalse(-1);
        float x = isFacingRight ? -5 : 5;
        RigidbodyDynamic();
        RigidbodyVelocityV2(new Vector2(x, 15));
        InvulnerableOn(-1);
        LevelManager.onLose?.Invoke();
    }

    /// <summary>
    /// Checking the cooldown also starts it: true means it is still running, false means a new 0.33
    /// s cooldown has begun. For example, an attack at t=0 blocks an air jump at t=0.2 but allows
    /// one at t=0.4.
    /// </summary>
    protected bool AttackCD()
    {
        if (_attackCD) return true;

        StartCoroutine(AttackCDTimer());
        return false;
    }

    private IEnumerator AttackCDTimer()
    {
        _attackCD = true;
        yield return attackWFS;
        _attackCD = false;
    }

    /// <summary>
    /// The gameover state keeps CtrlTrue from restoring control. The perfect clips play only at
    /// full HP with a non-empty array, otherwise the normal clips play.
    /// </summary>
    public void Victory()
    {
        charState = CharState.gameover;
        SetFloatMove(0);
        PlayVictory();
        if (CurrentHP == MaximumHP && audioVictoryPerfect.Length >0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioVictoryPerfect[Random.Range(0, audioVictoryPerfect.Length)]);
        }
        else if (audioVictory.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioVictory[Random.Range(0, audioVictory.Length)]);
        }
        PlayerCtrlFalse(-1);
        InvulnerableOn(-1);
    }

    public void SetjumpVelocity(float newJumpVelocity)
    {
        jumpVelocity = newJumpVelocity;
    }

    public void RejumpVelocity()
    {
        jumpVelocity = initJumpVelocity;
    }

    public virtual void StateIdle()
    {
    }

    /// <summary>
    /// Keeps the horizontal direction only above speed 1. For example, x speed 3 gives (8, 8) and
    /// 0.5 gives (0, 8). This local vx hides the field.
    /// </summary>
    public void AnimDamage1_v22()
    {
        float vx;
        if (body2D.velocity.x > 1) vx = 8;
        else if (body2D.velocity.x < -1) vx = -8;
        else vx = 0;
        RigidbodyVelocityV2(new Vector2(vx, 8));
    }

    public void AnimDamage1_v0()
    {
        RigidbodyVelocity0();
    }

    public void PointsAdd(int p)
    {
        Singleton<GamePoints>.Instance.UpdataPoints(p);
    }

}
