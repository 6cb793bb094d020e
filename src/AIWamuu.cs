/*
 * Runs a boss that teleports around the arena, leaping, sliding and firing projectiles, with a
 * second phase below half HP. AutoDecision advances an actionSelect sequence that differs by phase
 * and starts each move, mostly through animation triggers. UpdateAction drives only the slide,
 * jump-attack and phase-0 double-jump motions. The private Anim methods reposition the boss and
 * fire projectiles. They clamp X to initPosition.x - 19 through initPosition.x + 3. charID picks
 * which voice lines the intro and death use.
 */
using UnityEngine;

public class AIWamuu : AI
{
    /// <summary>
    /// 记录的坐标 远距离
    /// </summary>
    private Vector2 outP = new Vector2(30, 30);
    #region party Variables
    /// <summary>
    /// bossSE is read at indices 0 to 4 and bossAction at 0. outP is the far-off spot AnimMove1Out
    /// teleports to.
    /// </summary>
    [Header("AIWhiteAlbum")]
    /// <summary>
	/// 音 广播
	/// </summary>
	[SerializeField] private AudioClip[] bossSE;
    /// <summary>
	/// 音 技
	/// </summary>
	[SerializeField] private AudioClip[] bossAction;

    /// <summary>
	/// 开关 近距离攻击
	/// </summary>
	private bool attackAir = true;

    /// <summary>
    /// 地上的攻击1
    /// </summary>
	[SerializeField] private DamagerKnockback attack1;

    /// <summary>
    /// 地上的攻击2
    /// </summary>
	[SerializeField] private DamagerKnockback damagerMoveAttack;
    /// <summary>
    /// 空中的攻击1
    /// </summary>
	[SerializeField] private GunnerVelocity[] gunnerJumpAttack;
    /// <summary>
    /// 空中的攻击3
    /// </summary>
	[SerializeField] private DamagerKnockback damagerJumpAttack;
    /// <summary>
    /// 第二阶段的攻击
    /// </summary>
	[SerializeField] private GunnerVelocity gunnerJumpJump;
    /// <summary>
    /// 技
    /// </summary>
	[SerializeField] private GunnerVelocity gunnerSpell;
    #endregion

    /// <summary>
    /// charID must be read here before BossIntroEnter and Deathrattle test it. The spell cooldown
    /// is 30 seconds.
    /// </summary>
    void Start()
	{
		GetCharID();
		wfsSpellCD = new WaitForSeconds(30);
	}

    /// <summary>
    /// Returns until DecAction is set. It advances actionSelect from the previous value, then acts
    /// on the new one.
    /// </summary>
    public override void AutoDecision()
    {
        // 决定权
        if (!DecAction)
        {
            return;
        }

        // 状态变化开场 HP小于50时发生
        if (currentState == 0 && HpLessThan(0.5f))
        {
            // Entering phase 1 forces action 4. That branch resets actionSelect to 0, so the next
            // call moves on to 1.
            this.currentState = 1;
            this.actionSelect = 4;
            SetFloatState(1);
        }
        // 上次自动判断的数值为-1 则本次判断的动作赋值为 1
        else if (actionSelect == -1)
        {
            // -1 is handled like 0, restarting the sequence at the slide.
            actionSelect = 1;
        }
        // 上次自动判断的数值为默认值 则将本次的判断动作赋值为 动作1
        else if (this.actionSelect == 0)
        {
            this.actionSelect = 1;
        }
        // 上次自动判断的数值为 1 则进行下一次判断 若这次也是1 则本次动作为 动作2 不是1及为0
        else if (actionSelect == 1)
        {
            // 距离
            var distance = DistanceAbsX(AlertTarget.transform.position);
            // 阶段1
            if (currentState == 0)
            {
                // 距离大于3 则制动
                if (distance > 3)
                {
                    // Phase 0 runs 0, 1, then 3 or 2, 3, 6, 0. At distance 5, action 1 goes to 3
                    // (jump attack), then 6 (double jump), then 0 (ground attack).
                    actionSelect = 3;
                }
                // 距离小于等于3 则制动2
                else
                {
                    actionSelect = 2;
                }
            }
            // 阶段2
            else if (currentState == 1)
            {
                // Phase 1 runs 1, 2, 3, then 5 if the spell is enabled or 6, then 6, then 0.
                actionSelect = 2;
            }

        }
        
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        // 上次状态为3 阶段为2 技解禁 则将本次的判断动作数值赋值5 否则赋值为 制动
        else if (actionSelect == 3)
        {
            if (currentState == 1 && this.spellEnable)
            {
                StartCoroutine(SpellCD());
                actionSelect = 5;
            }
            else
            {
                actionSelect = 6;
            }
        }
        // 如果上次动作数值为5 则本次动作成才赋值6 让其制动
        else if (actionSelect == 5)
        {
            actionSelect = 6;
        }
        // 上述都不符合则为0
        else
        {
            this.actionSelect = 0;
        }

        // 根据上次动作结果 对自动判断进行赋值
        // 自动判断为 0 
        if (this.actionSelect == 0)
        {
            // 状态 1
            if (currentState == 0)
            {
                // 开放技能的数值设置 目标方向的面向
                LookAtTarget(this.AlertTarget);
                // Knockback is set after facing the target, so its sign matches the new facing.
                this.attack1.SetKnockbackX(this.isFacingRight ? 10 : -10);
                SetTriggerAttack();
            }
            // 状态 2
            else if (currentState == 1)
            {
                // attackAir starts true, so the first phase-1 action 0 flips it to false and plays
                // Attack2. The two attacks then alternate.
                this.attackAir = !this.attackAir;
                // 确认 2中的 动作
                if (this.attackAir == true)
                {
                    SetTriggerAttack1();
                }
                else
                {
                    SetTriggerAttack2();
                }
            }

        }
        // 自动判断为 1 
        else if (this.actionSelect == 1)
        {
            // 开放技能的数值设置 目标方向的面向
            LookAtTarget(AlertTarget);
            // 设置damagerMoveAttack damagerKnockback脚本 传入方向
            this.damagerMoveAttack.SetKnockbackX(this.isFacingRight ? 10 : -10);
            // The slide's motion is queued later by AnimMoveAttackExit.
            SetTriggerMoveAttack();
        }
        // 自动判断为 2 
        else if (this.actionSelect == 2)
        {

            // 状态 1
            if (currentState == 0)
            {
                // 开放技能的数值设置 目标方向的面向
                LookAtTarget(AlertTarget);
                SetTriggerJumpAttack();
            }
            // 状态 2
            else if (currentState == 1)
            {
                // Phase 1 only triggers the animation. No movement is queued here.
                SetTriggerJumpAttack3();
            }
        }
        // 自动判断为 3 
        else if (this.actionSelect == 3)
        {
            // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
            // 通过自镜像设置动作脚本 为 跳跃攻击
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 2, AI.Target.self, 5.0f, 0, AI.Action.jumpAttack);
            // 设置jumpdamagerKnockback脚本 传入方向
            this.damagerJumpAttack.SetKnockbackX(this.isFacingRight ? 10 : -10);
        }
        // 自动判断为 4 
        else if (this.actionSelect == 4)
        {
            // 声音
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[1]);
            // 对话框弹出 
            Singleton<DialogueBox>.Instance.StartDialogue(146);
            // 开放技能的数值设置 目标方向的面向
            LookAtTarget(AlertTarget);
            // 设置固有的触发器触发 获取测试器
            this.SetTriggerIntro1();
            // 自动判断作为技 0
            this.actionSelect = 0;
            // Set on entering phase 1, before any phase-1 double jump fires gunnerJumpJump.
            this.gunnerJumpJump.raycastAccurate = 3;
        }
        // 自动判断为 5 
        else if (this.actionSelect == 5)
        {
            // 声音
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossAction[0]);
            // 对话框弹出 
            Singleton<DialogueBox>.Instance.StartDialogue(148);
            SetTriggerSpell();
        }
        // 自动判断为 6
        else if (this.actionSelect == 6)
        {
            if (currentState == 0)
            {
                // In phase 0 UpdateAction drives the double jump: up 7 and back 2, then step 1. In
                // phase 1 only the trigger is set.
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -2, AI.Target.self, 7, 0, AI.Action.jumpJump);
            }
            else if (currentState == 1)
            {
                SetTriggerJumpJump();
            }
        }
    }

	/// <summary>
	/// Handles only moveAttack, jumpAttack and jumpJump. The other moves are driven by triggers and
	/// the Anim methods.
	/// </summary>
	public override void UpdateAction()
	{
		// 动作 滑行
		if(currentAction == AI.Action.moveAttack)
		{
			if(actionStep == 0)
			{
				// Decelerates toward actionPoint at three times moveSpeed, then ends the slide
				// with MoveAttack2.
				if(DecTowardsV2(actionPoint, moveSpeed * 3, 3))
				{
					this.currentAction = AI.Action.none;

					SetTriggerMoveAttack2();
				}
			}
		}

		// 动作 跳跃攻击
		else if(this.currentAction == AI.Action.jumpAttack)
		{
            // 动作 跳跃
			if (actionStep == 0)
			{
                // 绝对坐标的跳跃
				if(JumpTowardsV2(actionPoint))
				{
					// The jump peak leaves the dive choice to AnimJumpAttack2.
					this.currentAction = AI.Action.none;

					SetTriggerJumpAttack2();
				}
			}
            // 动作 跳跃落下
			else if (actionStep == 1)
			{
                // 绝对坐标的跳跃
				if(StraightTowardsV2(actionPoint, 3))
				{
					this.currentAction = AI.Action.none;
					SetTriggerGround();
				}
			}
		}

        // 动作 跳跃跳跃
		else if(this.currentAction == AI.Action.jumpJump)
		{
            // 动作 
			if(actionStep == 0)
			{
                // 绝对坐标的跳跃
				if(JumpTowardsV2(actionPoint))
				{
					// Step 0's jump is followed by a 7-unit drop, 2 back, as step 1.
					SetTriggerJumpJump1();
                    // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
                    // 通过自镜像设置动作脚本 为 跳跃跳跃4
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -7, 1, Action.jumpJump);
                }
			}
			else if(actionStep == 1)
			{
                // 绝对坐标的跳跃
				if(JumpTowardsV2(actionPoint))
				{
					this.currentAction = AI.Action.none;
					SetTriggerGround();
				}
			}
		}
	}

    /// <summary>
    ///  滑行的第一步
    ///  位移
    /// </summary>
    private void AnimMove1Out()
	{
		transform.position = outP;
	}

    /// <summary>
    ///  乱星伤害
    /// 位移
    /// </summary>
    private void AnimAttack1Move()
	{
		// Reappears directly above the target, 6 units above ground height.
		transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 6);
	}

	/// <summary>
    /// 乱星伤害
    /// 最终位移 并 朝向
    /// </summary>
	private void AnimAttack1Exit()
	{
		// With initPosition.x at 0, a target at x 5 gives 7, clamped to 3. A target at -25 gives
		// -23, clamped to -19.
		float x = Mathf.Clamp(AlertTarget.transform.position.x + 2, initPosition.x - 19, initPosition.x + 3);
		transform.position = new Vector2(x, initPosition.y);
	}

	/// <summary>
	/// 直括  ANM属性执行时进行
	/// 位置调整两种
	/// </summary>
	private void AnimAttack2Move()
	{
        // 回避属性
        if (transform.position.x > AlertTarget.transform.position.x)
        {
            // From the right of the target it lands 4 units right of it, otherwise 4 units left,
            // both inside the same clamp.
            float x = Mathf.Clamp(AlertTarget.transform.position.x + 4, initPosition.x - 19, initPosition.x + 3);
            transform.position = new Vector2(x, initPosition.y);
        }
        // 衝撃属性
        else
        {
            float x = Mathf.Clamp(AlertTarget.transform.position.x - 4, initPosition.x - 19, initPosition.x + 3);
            transform.position = new Vector2(x, initPosition.y);
        }
		LookAtTarget(AlertTarget);
		attack1.SetKnockbackX(isFacingRight ? 10 : -10);
	}

    private void AnimMoveAttackExit()
    {
        SetTriggerMoveAttack1();
        // Queues slide step 0, 12 units forward. UpdateAction then decelerates to it.
        ActionMoveTowardsTargetOffsetLimit(Target.none, Action.none, Target.self, 12, Target.self, 0, 0, Action.moveAttack, 22, 7);
    }

	/// <summary>
	/// 跳跃攻击
	/// Animetion执行触发 执行具体属性
	/// </summary>
	/// <param name="i"></param>
	private void AnimJumpAttack(int i)
	{
		// i selects the projectile and must be a valid index into gunnerJumpAttack.
		gunnerJumpAttack[i].Fire(isFacingRight, AlertTarget.transform);
	}

    /// <summary>
    /// Animetion执行触发 执行实体生成
    /// </summary>
    private void AnimJumpAttack3Move()
	{
		transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y);
	}

	/// <summary>
	/// 空中2 具体属性的执行在这里
	/// </summary>

	private void AnimJumpAttack2()
	{
		// Facing the target within 3 units, or not facing it, the dive goes 5 forward and 5 down.
		// Facing it from farther away, it dives onto the target's X.
		if(IsFacingV2(AlertTarget.transform.position))
		{
			if(Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3)
			{
				SetTriggerJumpAttack1();
                // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 直线移动 时间为1秒
                // 通过自镜像设置动作脚本 为 跳跃攻击1
                ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5f, Target.self, -5, 1, Action.jumpAttack);
			}
			else
			{
				SetTriggerJumpAttack1();
                // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 直线移动 时间为1秒
                // 通过自镜像设置动作脚本 为 跳跃攻击1
                ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0, Target.self, -5, 1, Action.jumpAttack);
			}
		}
		else
		{
			SetTriggerJumpAttack1();
            // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 直线移动 时间为1秒
            // 通过自镜像设置动作脚本 为 跳跃攻击1
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5f, Target.self, -5, 1, Action.jumpAttack);
		}
	}

	private void AnimJumpJumpMove()
	{
		// A target right of initPosition.x - 7.5 puts the boss at the far left (-18), otherwise at
		// the right (+3), 5 units up.
		if(AlertTarget.transform.position.x > initPosition.x - 7.5)
		{
			transform.position = new Vector2(initPosition.x - 18, initPosition.y + 5);
		}
		else
		{
			transform.position = new Vector2(initPosition.x + 3, initPosition.y + 5);
		}
		LookAtTarget(AlertTarget);
	}

	private void AnimJumpJumpFire()
	{
		gunnerJumpJump.Fire(isFacingRight, AlertTarget.transform);
	}

	private void AnimJumpJumpBack()
	{
		if(AlertTarget.transform.position.x > initPosition.x - 7.5)
		{
			// Lands one unit inward of the AnimJumpJumpMove spot on the same side: -17 for -18, +2
			// for +3.
			transform.position = new Vector2(initPosition.x - 17, initPosition.y);
		}
		else
		{
			transform.position = new Vector2(initPosition.x + 2, initPosition.y);
		}
		LookAtTarget(AlertTarget);
	}

	/// <summary>
    /// 技
    /// </summary>
	private void AnimSpellMove()
	{
		// Stands one unit right of initPosition, then turns toward it.
		transform.position = new Vector2(initPosition.x + 1, initPosition.y);
		LookAtVector2(initPosition);
	}

	private void AnimSpellFire()
	{
		CameraShake(3f, 0.2f);
		gunnerSpell.Fire(isFacingRight);
	}

	public override void BossIntroEnter()
	{
		SetTriggerIntro();

		// charID 7 uses bossSE[3] and dialogue 143. Any other ID uses bossSE[0] and 145.
		if(charID == 7)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(143);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(145);
		}
	}

	public override void Deathrattle()
	{
		// Drops to ground height before the death lines.
		this.transform.position = new Vector2(transform.position.x, initPosition.y);

		// The same charID split as the intro: 7 gets bossSE[4] and dialogue 144, and the rest get
		// bossSE[2] and 147.
		if(charID == 7)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[4]);
			Singleton<DialogueBox>.Instance.StartDialogue(144);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(147);
		}
		LevelManager.onVictory?.Invoke();
	}
}
