/*
 * Base component for characters. It keeps HP and its slider, combines several invulnerability
 * sources into one flag, and runs a damage path with sound, floating number, white flash and
 * overridable hooks. On death it clears buffs and drops kill rewards. Awake runs Upgrade before
 * HP, materials and components are set up, and Update drives a countdown that calls CtrlTrue when
 * it runs out. It also freezes and resumes tagged scene objects, applies timed speed and tint
 * changes, and wraps Animator parameters and states by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from this GameObject; spriteRenderer may be null, which FlickerOneTime and
    /// Death check but the color helpers do not.
    /// </summary>
    protected SpriteRenderer spriteRenderer;
    protected Animator animator;
    protected BoxCollider2D boxCollider2D;

    /// <summary>
    /// InitHP copies MaximumHP into CurrentHP and into the slider's maximum during Awake; later
    /// changes still bound UpdataHP's clamp but do not update the slider.
    /// </summary>
    public int MaximumHP;
    public int CurrentHP;
    public UISlider hpSlider;

    /// <summary>
    /// When true, FloatNumber shows nothing of any type.
    /// </summary>
    public bool hideFloatImg;
    #region 无敌
    /// <summary>
    /// Combined flag read by ReturnInvulnerable; InvulnerableOff rebuilds it from the four source
    /// flags, so one source ending does not cancel another that is still active.
    /// </summary>
    private bool Invulnerable;
    /// <summary>
    /// Set by InvulnerableOn(-1) and never cleared in this class; once it is set, every
    /// InvulnerableOff call returns early and the unit stays invulnerable.
    /// </summary>
    private bool invuGameOver;

    private bool invuDmg;
    private bool invuSpell;
    private bool invuIggy;
    private bool invuSpt;
    #endregion

    protected bool getDamageTrigger;
    /// <summary>
    /// Loaded on the first GetDamageSE call, chosen by tag, and reused afterwards.
    /// </summary>
    private AudioClip damageSfx;
    //减伤
    protected float dr;
    protected int drnum;

    //闪白
    private readonly WaitForSeconds wfsMaterial = new WaitForSeconds(0.05f);
    private Material whiteMaterial;
    private Material defaultMaterial;

    private KillRewards killRewards;

    /// <summary>
    /// Serialized for the Inspector; only the AIState methods in this class change it.
    /// </summary>
    [SerializeField] protected CharState charState = CharState.normal;

    public virtual void Awake()
    {
        // Upgrade runs first so a subclass can change MaximumHP or moveSpeed before InitHP copies
        // HP and before initMoveSpeed records the base speed at the end.
        Upgrade();
        InitHP();
        InitMaterial();

        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        boxCollider2D = GetComponent<BoxCollider2D>();

        initMoveSpeed = moveSpeed;
    }
    protected virtual void Upgrade()
    {

    }

    /// <summary>
    /// Overrides must call base.Update, otherwise the control countdown never advances and CtrlTrue
    /// is never called.
    /// </summary>
    public virtual void Update()
    {
        ControlTimer();
    }


    #region 生命值管理
    private void InitHP()
    {
        CurrentHP = MaximumHP;
        if (hpSlider != null)
        {
            hpSlider.UpdateMaxValue(MaximumHP);
            hpSlider.UpdateValue(CurrentHP);
        }
    }

    public void UpdataHP(int amount)
    {
        CurrentHP += amount;
        // Negative amounts are damage. Example with MaximumHP 10: CurrentHP 5 plus -8 gives -3,
        // clamped to 0; 5 plus 20 gives 25, clamped to 10.
        CurrentHP = Mathf.Clamp(CurrentHP, 0, MaximumHP);

        if (hpSlider != null)
        {
            hpSlider.UpdateValue(CurrentHP);
        }
    }

    public void Heal(int amount, bool floatNumber)
    {
        UpdataHP(amount);
        // The number shows the requested amount, not the HP actually gained: healing 5 at 9 of 10
        // shows 5 while HP rises by 1.
        if (floatNumber) FloatNumber(2, amount);
    }

    public void UpdataHPdeath()
    {
        // -10000 clamps HP to 0 for any MaximumHP up to 10000, and Death sets 0 anyway; Death runs
        // even if the unit was already dead.
        UpdataHP(-10000);
        Death();
    }
    #endregion

    #region 无敌管理
    protected void FloatNumber(int type, int num)
    {
        if (hideFloatImg) return;
        // Types 2 to 5 are forwarded as given. Any other type falls through to a layer choice:
        // layer 9 sends 1, layer 10 sends 0, and other layers show nothing.
        if (type == 2) { Singleton<FloatImg>.Instance.FloatNumber(transform.position, 2, num); return; }
        if (type == 3) { Singleton<FloatImg>.Instance.FloatNumber(transform.position, 3, num); return; }
        if (type == 4) { Singleton<FloatImg>.Instance.FloatNumber(transform.position, 4, num); return; }
        if (type == 5) { Singleton<FloatImg>.Instance.FloatNumber(transform.position, 5, num); return; }
        if (gameObject.layer == 9)
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, 1, num);
        else if (gameObject.layer == 10)
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, 0, num);
    }

    //0dmg1spell2iggy3spt
    protected void InvulnerableOn(int type)
    {
        // Type -1 latches the game-over flag. An unlisted type sets no source flag, but
        // Invulnerable still turns on until the next InvulnerableOff recomputes it.
        switch (type)
        {
            case -1://gameover
                invuGameOver = true;
                break;
            case 0:
                invuDmg = true;
                break;
            case 1:
                invuSpell = true;
                break;
            case 2:
                invuIggy = true;
                break;
            case 3:
                invuSpt = true;
                break;
        }
        Invulnerable = true;
    }

    protected void InvulnerableOff(int type)
    {
        if (invuGameOver) return;

        switch (type)
        {
            case 0:
                invuDmg = false;
                break;
            case 1:
                invuSpell = false;
                break;
            case 2:
                invuIggy = false;
                break;
            case 3:
                invuSpt = false;
                break;
        }

        // Example: with the damage and spell sources both on, InvulnerableOff(0) leaves
        // Invulnerable true until InvulnerableOff(1). This recompute also clears a flag set by an
        // unlisted type or by AIInvulnerableTrue.
        Invulnerable = invuDmg || invuSpell || invuIggy || invuSpt;
    }

    /// <summary>
    /// Parameterless public wrappers for source 3, paired with InvulnerableOff3.
    /// </summary>
    public void InvulnerableOn3()
    {
        InvulnerableOn(3);
    }

    public void InvulnerableOff3()
    {
        InvulnerableOff(3);
    }

    public bool ReturnInvulnerable()
    {
        return Invulnerable;
    }
    #endregion
    /// <summary>
    /// Sets the combined flag directly without touching the source flags, so any later
    /// InvulnerableOff replaces it with the recomputed value.
    /// </summary>
    protected void AIInvulnerableTrue()
    {
        Invulnerable = true;
    }
    protected void AIInvulnerableFalse()
    {
        Invulnerable = false;
    }
    protected bool AIReturnInvulnerable()
    {
        return Invulnerable;
    }

    //检查是否可以造成伤害
    public virtual bool Damageable(Vector2 attackerV2, int damage)
    {
        // Only a unit with no HP refuses damage here; invulnerability is not checked in this
        // method.
        if (CurrentHP <= 0) return false;
        return true;
    }

    #region 受伤

    public virtual void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, int getDamageSE, bool flicker)
    {
        // -1 skips the sound; every other value plays the same clip, which depends on the tag
        // rather than on the value.
        GetDamageSE(getDamageSE);

        // dmg is applied as given; DamageReduction is not called on this path.
        UpdataHP(dmg * -1);
        FloatNumber(floatNumberType, dmg);
        GetDamageAnim();

        // On death the flash and the survival hooks are skipped and Death takes over.
        if (CurrentHP <= 0)
        {
            Death();
        }
        else//复写函数要最后调用父函数，否则将没有无敌时间
        {
            // After a non-lethal hit the flash starts first, then GetDamageThen, then
            // GetDamageThenV2 with the attacker position, then GetDamagePlayer with the
            // unInvulnerable flag.
            StartCoroutine(FlickerOneTime());
            GetDamageThen();
            GetDamageThenV2(attackerV2, dmg);
            GetDamagePlayer(dmg, unInvulnerable);
        }
    }
    protected void GetDamageSE(int type)//0rock1enemy2player3Omega
    {
        if (type == -1) return;
        // Loaded only once per unit; the Player tag picks the player clip and every other tag
        // picks the enemy clip.
        if (damageSfx == null)
        {
            if (gameObject.tag == "Player")
                damageSfx = Resources.Load<AudioClip>("Audio/damagePlayer");
            else
                damageSfx = Resources.Load<AudioClip>("Audio/damageEnemy");
        }

        PersistentSingleton<SoundManager>.Instance.PlaySE(damageSfx, transform.position);
    }

    protected int DamageReduction(int dmg)
    {
        // Truncates toward zero with a floor of 1. Example: dr 0.5 and dmg 7 give 3.5, cast to 3;
        // dr 0.1 and dmg 5 give 0.5, raised to 1.
        return (int)Mathf.Max(1, dmg * dr);
    }

    private void InitMaterial()
    {
        // Both materials come from Resources; the flash and Death restore Default, not the
        // renderer's starting material.
        whiteMaterial = Resources.Load<Material>("Material/White");
        defaultMaterial = Resources.Load<Material>("Material/Default");
    }

    protected IEnumerator FlickerOneTime()
    {
        // Without a SpriteRenderer the coroutine ends at once with no flash.
        if (spriteRenderer != null)
        {
            spriteRenderer.material = whiteMaterial;
            yield return wfsMaterial;
            spriteRenderer.material = defaultMaterial;
        }
    }

    protected virtual void GetDamageAnim()
    {

    }

    public virtual void GetDamageThen()
    {

    }

    public virtual void GetDamageThenV2(Vector2 v2, int dmg)
    {

    }

    public virtual void GetDamagePlayer(int dmg, bool unInvulnerable)
    {

    }
    #endregion

    #region 死亡
    public virtual void Death()
    {
        CurrentHP = 0;
        // Clears a white flash that may still be showing from an earlier hit; buffs are removed
        // before Deathrattle, so the kill reward drop happens with buffs already gone.
        if (spriteRenderer != null) spriteRenderer.material = defaultMaterial;
        RemoveAllBuffs();
        Deathrattle();
    }

    /// <summary>
    /// Overrides that skip base lose the kill reward drop.
    /// </summary>
    public virtual void Deathrattle()
    {
        DoKillRewards();
    }

    public void HaveKillRewards(KillRewards _killRewards)
    {
        killRewards = _killRewards;
    }

    private void DoKillRewards()
    {
        if (killRewards != null)
        {
            // Passes the facing at the moment of death; with no KillRewards assigned nothing
            // drops.
            killRewards.Drop(isFacingRight);
        }
    }
    #endregion

    #region 控制管理
    [SerializeField]
    protected float controlFalseTimer = -1;
    private void ControlTimer()//计时器结束后开启，类似协程return，但控制性好
    {
        // Example: a timer set to 0.5 loses Time.deltaTime each frame until it reaches 0 or below,
        // such as -0.01. The next frame resets it to -1 and calls CtrlTrue once.
        if (controlFalseTimer == -1) return;

        if (controlFalseTimer > 0)
        {
            controlFalseTimer -= Time.deltaTime;
        }
        else
        {
            controlFalseTimer = -1;
            CtrlTrue();
        }
    }

    //开启：计时器结束
    public virtual void CtrlTrue()
    {

    }

    //关闭
    public virtual void CtrlFalse(float dur)
    {

    }

    public void AIStateOraOra()
    {
        // Only records the state; nothing in this class reads charState.
        charState = CharState.oraora;
    }

    public void AIStateNormal()
    {
        charState = CharState.normal;
    }

    protected enum CharState
    {
        normal,     //发呆
        gameover,   //回地点
        oraora,     //无重力漂浮
    }
    #endregion

    #region 击飞
    /// <summary>
    /// Empty knockback hooks for subclasses: one takes the attacker's x, the other a facing and a
    /// type.
    /// </summary>
    public virtual void BeKnockback(float attackerPositionX)
    {

    }

    public virtual void BeKnockback(bool isFacingRight, int type)
    {

    }
    #endregion

    #region method
    /// <summary>
    /// Read by IsFacingV2 and passed to the kill reward drop.
    /// </summary>
    public bool isFacingRight = true;

    protected bool IsFacingV2(Vector2 v2)
    {
        // True when v2 lies in front. Example: facing right at x 2, a point at x 5 gives true and
        // one at x 1 gives false. At equal x a right-facing unit returns true and a left-facing
        // one returns false.
        if (isFacingRight)
        {
            if (transform.position.x > v2.x) return false;//false = 背对/逃跑
            return true;
        }
        else
        {
            if (transform.position.x > v2.x) return true;
            return false;
        }
    }

    /// <summary>
    /// Straight-line distance; DistanceAbsX below measures only the horizontal gap.
    /// </summary>
    protected float DistanceXY(Vector2 target)
    {
        return Vector2.Distance(target, transform.position);
    }

    protected float DistanceAbsX(Vector2 target)
    {
        return Mathf.Abs(target.x - transform.position.x);
    }
    #endregion

    #region TheWorld
    protected void TheWorld()
    {
        // Freezes only objects that carry these tags at the moment of the call; objects spawned
        // later keep running. Every tagged object must have the named component, except Bullet,
        // which is checked for null.
        foreach (GameObject doodad in GameObject.FindGameObjectsWithTag("Doodads"))
        {
            doodad.GetComponent<Animator>().speed = 0;
        }
        foreach (GameObject anim in GameObject.FindGameObjectsWithTag("TheWorldAnim"))
        {
            anim.GetComponent<Animator>().speed = 0;
        }
        foreach (GameObject platform in GameObject.FindGameObjectsWithTag("MovingPlatform"))
        {
            platform.GetComponent<MovingPlatform>().SetSpeedTo0();
        }
        foreach (GameObject ai in GameObject.FindGameObjectsWithTag("AI"))
        {
            // AI units get CtrlFalse(-1) here and are released by CtrlTrue in TheWorldExit.
            ai.GetComponent<AI>().CtrlFalse(-1);
        }
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
        for (int i = 0; i < bullets.Length; i++)
        {
            if (bullets[i].GetComponent<Bullet>() != null)
            {
                bullets[i].GetComponent<Bullet>().TheWorld();
            }
        }
        foreach (GameObject environment in GameObject.FindGameObjectsWithTag("Environment"))
        {
            environment.GetComponent<Environment>().TheWorld();
        }
    }

    protected void TheWorldExit()
    {
        // Resuming sets animator speed to 1 rather than a saved speed, and it also reaches tagged
        // objects spawned during the freeze.
        foreach (GameObject doodad in GameObject.FindGameObjectsWithTag("Doodads"))
        {
            doodad.GetComponent<Animator>().speed = 1;
        }
        foreach (GameObject anim in GameObject.FindGameObjectsWithTag("TheWorldAnim"))
        {
            anim.GetComponent<Animator>().speed = 1;
        }
        foreach (GameObject platform in GameObject.FindGameObjectsWithTag("MovingPlatform"))
        {
            platform.GetComponent<MovingPlatform>().SetSpeedToInit();
        }
        foreach (GameObject ai in GameObject.FindGameObjectsWithTag("AI"))
        {
            ai.GetComponent<AI>().CtrlTrue();
        }
        foreach (GameObject bullet in GameObject.FindGameObjectsWithTag("Bullet"))
        {
            Bullet b = bullet.GetComponent<Bullet>();
            if (b != null) b.TheWorldExit();
        }
        foreach (GameObject environment in GameObject.FindGameObjectsWithTag("Environment"))
        {
            environment.GetComponent<Environment>().TheWorldExit();
        }
    }

    protected void CameraShake(float duration, float strength)
    {
        // Forwards to the scene's CameraController singleton.
        Singleton<CameraController>.Instance.CameraShake(duration, strength);
    }
    #endregion

    #region Buff
    [SerializeField]
    protected float moveSpeed = 10;
    /// <summary>
    /// Captured at the end of Awake after Upgrade; SetMoveSpeedDur scales from it and its timer
    /// restores it.
    /// </summary>
    protected float initMoveSpeed;
    Coroutine moveSpeedCoroutine;
    /// <summary>
    /// Must be non-null before AddBuff or Death; RemoveAllBuffs calls each buff's RemoveBuff and
    /// then empties the list.
    /// </summary>
    public List<Buff> buffs;

    //临时改变颜色
    Coroutine spriteColorCoroutine;
    public void SetSpriteColorDur(int i, float dur)//1blue2orange
    {
        switch (i)
        {
            case 1:
                spriteRenderer.color = new Color32(160, 255, 240, 255);
                break;
            case 2:
                spriteRenderer.color = new Color32(255, 160, 0, 255);
                break;
        }


        // Only the latest call's timer survives, so a new tint restarts the clock. An unlisted i
        // keeps the current color but still turns the sprite white after dur.
        if (spriteColorCoroutine != null) StopCoroutine(spriteColorCoroutine);
        spriteColorCoroutine = StartCoroutine(ReColorDur(dur));
    }

    IEnumerator ReColorDur(float dur)
    {
        yield return new WaitForSeconds(dur);
        spriteRenderer.color = new Color32(255, 255, 255, 255);
    }

    public void SetSpriteColor(int i)//1blue2orange3purple
    {
        // No timer here; a pending ReColorDur from SetSpriteColorDur still turns the sprite white
        // when it fires.
        switch (i)
        {
            case 1:
                spriteRenderer.color = new Color32(160, 255, 240, 255);
                break;
            case 2:
                spriteRenderer.color = new Color32(255, 160, 0, 255);
                break;
            case 3:
                spriteRenderer.color = new Color32(160, 112, 255, 255);
                break;
        }
    }

    public void ReColor()
    {
        // White is the untinted color, the same value the timed reset uses.
        spriteRenderer.color = new Color32(255, 255, 255, 255);
    }

    public void SetMoveSpeedDur(float mult, float dur)
    {
        // Scales from initMoveSpeed, not from the current value. Example: base 10 with mult 0.5
        // gives 5. A new call cancels the old timer, and the reset restores 10, dropping any
        // SetMoveSpeed change made meanwhile.
        moveSpeed = initMoveSpeed * mult;
        if (moveSpeedCoroutine != null) StopCoroutine(moveSpeedCoroutine);
        moveSpeedCoroutine = StartCoroutine(ReMoveSpeedDur(dur));
    }
    IEnumerator ReMoveSpeedDur(float dur)
    {
        yield return new WaitForSeconds(dur);
        moveSpeed = initMoveSpeed;
    }

    public void SetMoveSpeed(float mult)
    {
        // Relative change undone by ReMoveSpeed with the same mult: 10 times 0.5 gives 5, and 5
        // divided by 0.5 gives 10. mult must be nonzero for the pair to restore the speed.
        moveSpeed *= mult;
    }

    public void ReMoveSpeed(float mult)
    {
        moveSpeed /= mult;
    }

    public void AddBuff(Buff buff)
    {
        buffs.Add(buff);
    }

    public void RemoveBuff(Buff buff)
    {
        buffs.Remove(buff);
    }

    private void RemoveAllBuffs()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            // Each buff removes its own effect before the list is emptied.
            buffs[i].RemoveBuff();
        }
        buffs.Clear();
    }
    #endregion
    #region animParam
    /// <summary>
    /// These wrappers address Animator parameters and states by name, so each name must exist in
    /// the unit's controller. SetTrigger waits for a transition, while Play jumps to the state at
    /// once.
    /// </summary>
    protected void SetBoolGrounded(bool b)
    {
        animator.SetBool("Grounded", b);
    }

    protected void SetIntegerCombo(int i)
    {
        animator.SetInteger("Combo", i);
    }

    protected void SetFloatMove(float f)
    {
        animator.SetFloat("Move", f);
    }

    protected void SetFloatVertical(float f)
    {
        animator.SetFloat("Vertical", f);
    }

    protected void SetFloatWeapon(float f)
    {
        animator.SetFloat("Weapon", f);
    }

    protected void SetFloatSkin(float f)
    {
        animator.SetFloat("Skin", f);
    }

    //Damager
    protected void PlayDamage()
    {
        animator.Play("Damage");
    }

    protected void PlayDamage_1()
    {
        animator.Play("Damage_1");
    }

    protected void PlayDamage_2()
    {
        animator.Play("Damage_2");
    }

    //player
    protected void PlayDamage1()
    {
        animator.Play("Damage1");
    }

    protected void PlayDamage1_1()
    {
        animator.Play("Damage1_1");
    }

    protected void PlayDamage1_2()
    {
        animator.Play("Damage1_2");
    }

    protected void PlayDamage1_3()
    {
        animator.Play("Damage1_3");
    }

    //Damager
    protected void PlayRise()
    {
        animator.Play("Rise");
    }

    //EntranceAnim
    protected void PlayVictory()
    {
        animator.Play("Victory");
    }

    //EntranceAnim
    protected void SetTriggerIntro()
    {
        animator.SetTrigger("Intro");
    }

    //EntranceAnim
    protected void PlayIntro()
    {
        animator.Play("Intro");
    }

    protected void SetTriggerIntro1()
    {
        animator.SetTrigger("Intro1");
    }

    protected void SetTriggerIntro2()
    {
        animator.SetTrigger("Intro2");
    }

    protected void SetTriggerDamage()
    {
        animator.SetTrigger("Damage");
    }

    protected void SetTriggerDamage1()
    {
        animator.SetTrigger("Damage1");
    }

    protected void SetTriggerDeath()
    {
        animator.SetTrigger("Death");
    }

    protected void SetTriggerIdle()
    {
        animator.SetTrigger("Idle");
    }

    protected void PlayIdle()
    {
        animator.Play("Idle");
    }

    protected void SetTriggerRoll()
    {
        animator.SetTrigger("Roll");
    }

    protected void SetTriggerRoll1()
    {
        animator.SetTrigger("Roll1");
    }

    //Enemy0
    protected void SetFloatState(float f)
    {
        animator.SetFloat("State", f + 0.0f);
    }

    protected void SetTriggerMove()
    {
        animator.SetTrigger("Move");
    }

    protected void PlayMove()
    {
        animator.Play("Move");
    }

    protected void SetTriggerMove1()
    {
        animator.SetTrigger("Move1");
    }

    protected void SetTriggerMove2()
    {
        animator.SetTrigger("Move2");
    }

    protected void SetTriggerDash()
    {
        animator.SetTrigger("Dash");
    }

    protected void PlayDash()
    {
        animator.Play("Dash");
    }

    protected void SetTriggerDash1()
    {
        animator.SetTrigger("Dash1");
    }

    protected void SetTriggerJump()
    {
        animator.SetTrigger("Jump");
    }

    protected void PlayJump()
    {
        animator.Play("Jump");
    }

    protected void SetTriggerJump1()
    {
        animator.SetTrigger("Jump1");
    }

    protected void SetTriggerJump2()
    {
        animator.SetTrigger("Jump2");
    }

    protected void SetTriggerFall()
    {
        animator.SetTrigger("Fall");
    }

    protected void SetTriggerFly()
    {
        animator.SetTrigger("Fly");
    }

    protected void PlayFly()
    {
        animator.Play("Fly");
    }

    protected void PlayBlink()
    {
        animator.Play("Blink");
    }

    protected void SetTriggerGround()
    {
        animator.SetTrigger("Ground");
    }

    protected void PlayGround()
    {
        animator.Play("Ground");
    }

    protected void SetTriggerAttack()
    {
        animator.SetTrigger("Attack");
    }

    protected void PlayAttack()
    {
        animator.Play("Attack");
    }

    protected void PlayAttack_1()
    {
        animator.Play("Attack_1");
    }

    protected void SetTriggerAttack1()
    {
        animator.SetTrigger("Attack1");
    }

    protected void SetTriggerAttack2()
    {
        animator.SetTrigger("Attack2");
    }

    protected void SetTriggerAttack3()
    {
        animator.SetTrigger("Attack3");
    }

    protected void SetTriggerAttack4()
    {
        animator.SetTrigger("Attack4");
    }

    protected void SetTriggerMoveAttack()
    {
        animator.SetTrigger("MoveAttack");
    }

    protected void PlayMoveAttack()
    {
        animator.Play("MoveAttack");
    }

    protected void PlayMoveAttack_1()
    {
        animator.Play("MoveAttack_1");
    }

    protected void SetTriggerMoveAttack1()
    {
        animator.SetTrigger("MoveAttack1");
    }

    protected void SetTriggerMoveAttack2()
    {
        animator.SetTrigger("MoveAttack2");
    }

    protected void SetTriggerMoveAttack3()
    {
        animator.SetTrigger("MoveAttack3");
    }

    protected void SetTriggerJumpAttack()
    {
        animator.SetTrigger("JumpAttack");
    }

    protected void PlayJumpAttack()
    {
        animator.Play("JumpAttack");
    }

    protected void PlayJumpAttack_1()
    {
        animator.Play("JumpAttack_1");
    }

    protected void SetTriggerJumpAttack1()
    {
        animator.SetTrigger("JumpAttack1");
    }

    protected void SetTriggerJumpAttack2()
    {
        animator.SetTrigger("JumpAttack2");
    }

    protected void SetTriggerJumpAttack3()
    {
        animator.SetTrigger("JumpAttack3");
    }

    protected void SetTriggerJumpJump()
    {
        animator.SetTrigger("JumpJump");
    }

    protected void PlayJumpJump()
    {
        animator.Play("JumpJump");
    }

    protected void PlayJumpJump_1()
    {
        animator.Play("JumpJump_1");
    }

    protected void PlayJumpJump_2()
    {
        animator.Play("JumpJump_2");
    }

    protected void SetTriggerJumpJump1()
    {
        animator.SetTrigger("JumpJump1");
    }

    protected void SetTriggerJumpJump2()
    {
        animator.SetTrigger("JumpJump2");
    }

    protected void SetTriggerJumpJump3()
    {
        animator.SetTrigger("JumpJump3");
    }

    protected void SetTriggerFire()
    {
        animator.SetTrigger("Fire");
    }

    protected void SetTriggerJumpFire()
    {
        animator.SetTrigger("JumpFire");
    }

    protected void SetTriggerSlam()
    {
        animator.SetTrigger("Slam");
    }

    protected void SetTriggerGuard()
    {
        animator.SetTrigger("Guard");
    }

    protected void SetTriggerGuard1()
    {
        animator.SetTrigger("Guard1");
    }

    protected void SetTriggerSpell()
    {
        animator.SetTrigger("Spell");
    }

    protected void PlaySpell()
    {
        animator.Play("Spell");
    }

    protected void PlaySpell_1()
    {
        animator.Play("Spell_1");
    }

    protected void PlaySpell_2()
    {
        animator.Play("Spell_2");
    }

    protected void SetTriggerSpell_1()
    {
        animator.SetTrigger("Spell_1");
    }

    protected void SetTriggerSpell1()
    {
        animator.SetTrigger("Spell1");
    }

    protected void PlaySpell1()
    {
        animator.Play("Spell1");
    }

    protected void PlaySpellAir()
    {
        animator.Play("SpellAir");
    }

    protected void SetTriggerSpell2()
    {
        animator.SetTrigger("Spell2");
    }

    protected void SetTriggerCombo()
    {
        animator.SetTrigger("Combo");
    }

    protected void PlayCombo()
    {
        animator.Play("Combo");
    }

    protected void PlayComboAir()
    {
        animator.Play("ComboAir");
    }

    public void ResetAllTriggers()//不会复原IsAttacking
    {
        foreach (var parameter in animator.parameters)
        {
            if (parameter.type == AnimatorControllerParameterType.Trigger)
            {
                string param = parameter.name;
                // GetBool on a trigger reports whether it is set, so only pending triggers are
                // reset; bool, int and float parameters are left as they are.
                if (animator.GetBool(param))
                {
                    animator.ResetTrigger(param);
                }
            }
        }
    }
    #endregion
}
