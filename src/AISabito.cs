/*
 * Runs a melee boss that alternates jump attacks, dashes, slides and a late-fight spell, and
 * guards frontal hits during its attack windows. AutoDecision picks the next move from HP
 * thresholds and the previous actionSelect, then starts it. UpdateAction then advances that move
 * one actionStep at a time. Each step moves toward actionPoint and either queues the next step or
 * clears currentAction to none. Damageable, the coroutines and the public Anim methods share
 * getDamageTrigger, spellAttack and jumpAttackAttack, which open and close guard and hit windows.
 * Nothing is decided until BossIntroEnter's coroutine sets DecAction two seconds in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AISabito : AI
{
    /// <summary>
    /// 音效
    /// </summary>
    [Header("AISabito")]
    public AudioClip[] bossSE;
    /// <summary>
    /// 攻击判定
    /// </summary>
	[SerializeField] private DamagerKnockback damagerMoveAttack;

    #region party Variables
    [Header("guard")]
    /// <summary>
    /// 防御特效
    /// </summary>
    public GunnerPosition guardEffect;
    /// <summary>
    /// 抖动动画
    /// </summary>
    public Animator shake;
    #endregion

	/// <summary>
	/// 开关 跳跃攻击的执行
	/// </summary>
	private bool jumpAttackAttack;

    #region party Variables
    /// <summary>
    /// UpdateAction teleports to spellPoint[0], then walks indices 1 through 9 in order, so this
    /// array needs at least ten entries.
    /// </summary>
    [Header("spell")]
    /// <summary>
    /// 技能的路径点
    /// </summary>
    public Transform[] spellPoint;
    /// <summary>
    /// 开关
    /// 技能的执行
    /// </summary>
    private bool spellAttack;
    #endregion

    #region party Variables
    /// <summary>
    /// Receives the "Death" trigger in Deathrattle.
    /// </summary>
    [Header("death")]
    /// <summary>
    /// 死亡动画的控制
    /// </summary>
    public Animator stone;
    #endregion

    /// <summary>
    /// wfsSpellCD is set here, before any AutoDecision call can start SpellCD, so the spell
    /// cooldown is 25 seconds.
    /// </summary>
    void Start()
	{
		// Intro
		SetTriggerIntro();
        // 我的技
		wfsSpellCD = new WaitForSeconds(25f);
	}

    /// <summary>
    /// Returns at once until DecAction is set. Each call advances the phase at most one step,
    /// chooses actionSelect from the previous one, then starts that action.
    /// </summary>
    public override void AutoDecision()
    {
        // 决定权
        if (!DecAction)
        {
            return;
        }

        // 状态变化开场
        if (this.CurrentHP < this.MaximumHP * 0.95f && this.currentState == 0)
        {
            // Each threshold also requires the previous state, so a big drop moves one phase per
            // call. From 100% to 10% HP, the first call goes 0 to 1, the next goes 1 to 2 and the
            // one after goes 2 to 3.
            this.currentState = 1;
            // bossSE indices used are 0 (intro), 1 to 3 (phases) and 4 (death), so the array needs
            // five clips.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(7);
        }
        else if (this.CurrentHP < this.MaximumHP * 0.55f && this.currentState == 1)
        {
            this.currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(8);
        }
        else if (this.CurrentHP < this.MaximumHP * 0.2f && this.currentState == 2)
        {
            // 状态变化到3
            this.currentState = 3;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(9);
        }

        // 距离
        var distance = this.DistanceAbsX(AlertTarget.transform.position);
        
        // HP小于50% 技能解禁
        if (this.CurrentHP < this.MaximumHP / 2 && this.spellEnable)
        {
            // Checked first, so while the spell is enabled below half HP it overrides the
            // alternation below.
            StartCoroutine(SpellCD());
            // 决定本次动作为 技
            this.actionSelect = 3;
        }
        // 上次自动判断的数值为默认值 则将本次的判断动作赋值为 动作1
        else if (this.actionSelect == 0)
        {
            // The cycle is 0 to 1 (jump attack), then 1 to 2 (slide) if the target is under 6
            // units away, else 1 to 0 (ground dash), and 2 or 3 back to 0. A target 4 units away
            // after a jump gets a slide, and one 8 away gets a dash.
            this.actionSelect = 1;
        }
        // 上次自动判断的数值为 1 则进行下一次判断 若这次也是1 则本次动作为 动作2 不是1及为0
        else if (this.actionSelect == 1)
        {
            if (distance < 6)
            {
                this.actionSelect = 2;
            }
            else
            {
                this.actionSelect = 0;
            }
        }
        else
        {
            this.actionSelect = 0;
        }

        // 根据上次动作结果 对自动判断进行赋值
        // 自动判断为 0 向目标方向转向 触发触发器 攻击
        if (this.actionSelect == 0)
        {
            // Action 0 only faces and triggers. AIattack starts the actual dash a second later.
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
            StartCoroutine(AIattack());
        }
        // 自动判断为 1 
        // 动作开始 初始化数据
        // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
        // 通过自镜像设置动作脚本 为 跳跃攻击
        else if (this.actionSelect == 1)
        {
            // Lands halfway to the target, 6 units up: at distance 10 the offset is 5.
            // jumpAttackAttack is cleared so the mid-air swing in step 1 can fire once more.
            float distanceMoveAttack = distance / 2;
            // 动作开始 初始化数据
            this.getDamageTrigger = false;
            // 跳跃攻击的执行 状态 为FALSE
            this.jumpAttackAttack = false;
            // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, distanceMoveAttack, AI.Target.self, 6, 0, AI.Action.jumpAttack);
        }
        // 自动判断为 2 
        // 动作开始 初始化数据
        // 设为滑行攻击 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
        // 通过自镜像设置动作脚本 为 滑行攻击
        else if (this.actionSelect == 2)
        {
            // 动作开始 初始化数据
            this.getDamageTrigger = false;
            // The knockback direction follows facing, so it is set before the slide begins.
            this.damagerMoveAttack.SetKnockbackX(this.isFacingRight ? 5 : -5);
            // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.moveAttack, AI.Target.self, -2f, AI.Target.self, 0, 0, AI.Action.moveAttack);
        }
        // 自动判断为 3 
        // 动作开始 初始化数据
        // 设为技 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
        // 通过自镜像设置动作脚本 为 技
        else if (this.actionSelect == 3)
        {
            // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 跳跃 时间为1秒
            ActionMoveTowardsTargetOffsetNL(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, 0, AI.Target.self, 15, 0, AI.Action.spell);
        }

    }

	/// <summary>
	/// Branches on currentAction and actionStep. The movement helpers return true on arrival, and
	/// only then is the next step queued or the action ended.
	/// </summary>
	public override void UpdateAction()
	{
		// 开场动画
		if(currentAction == AI.Action.intro)
		{
			if(actionStep == 0)
			{
                // 绝对坐标的跳跃
				if(JumpTowardsV2(actionPoint))
				{
					// Intro step 0 queues step 1, a drop of 5 units, 1.5 forward.
					SetTriggerMove1();
                    // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 直线移动 时间为1秒
                    ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 1.5f, AI.Target.self, -5, 1, AI.Action.intro);
				}
			}
			else if(actionStep == 1)
			{
				if(JumpTowardsV2(actionPoint))
				{
					// Records the landing spot as initPosition, which later jump-attack recovery
					// and Deathrattle use for ground height.
					SetInitPosition();

					this.currentAction = AI.Action.none;
					SetTriggerGround();
				}
			}
		}

        // 动作 包括一次伤害判定
		// 攻击
		else if(currentAction == AI.Action.attack)
		{
			// A dash stops early once within 0.5 units on X. Step 0 then goes to step 2 for a
			// second dash, and step 3 ends with step 1's braking, so one attack has at most two
			// dashes.
			if(actionStep == 0)
			{
                // 如果这个角色的横坐标与目标横坐标距离在0.5以下
				if(DistanceAbsX(AlertTarget.transform.position) < 0.5f)
				{
                    // 设置为 不受伤
					getDamageTrigger = false;
					SetTriggerAttack2();
                    // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 重置当前角色的初始属性 直线移动 时间为0.1秒
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3.5f, AI.Target.self, 0f, 2, AI.Action.attack);
                }
                // 否则向绝对坐标移动
				else if(StraightTowardsV2(actionPoint, 2f))
				{
					// 设置为 不受伤
					getDamageTrigger = false;
					this.currentAction = AI.Action.none;
					SetTriggerAttack2();
				}
			}
            // 动作 制动
			else if(actionStep == 1)
			{
                // 停下
				if(DecTowardsV2(actionPoint, moveSpeed))
				{
					// Step 1 is also where Damageable sends a guarded attack, after a 2-unit
					// pushback.
					this.currentAction = AI.Action.none;
				}
			}
            // 动作 攻击1
			else if(actionStep == 2)
			{
                // 直线运动 速度1
				if(StraightTowardsV2(actionPoint, 1f))
				{
					this.currentAction = AI.Action.none;
                    // 朝向目标
					LookAtTarget(AlertTarget);
					// AIattack1 waits 0.5 seconds, then dashes again as step 3.
					SetTriggerAttack4();
					StartCoroutine(AIattack1());
				}
			}
            // 动作 攻击2
			else if(actionStep == 3)
			{
                // 如果这个角色的横坐标与目标横坐标距离在0.5以下
				if(DistanceAbsX(AlertTarget.transform.position) < 0.5f)
				{
                    // 设置为 不受伤
					getDamageTrigger = false;
					SetTriggerAttack2();
                    // 动作准备 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 重置当前角色的初始属性 直线移动 时间为0.1秒
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3.5f, AI.Target.self, 0f, 1, AI.Action.attack);
				}
                // 否则向绝对坐标移动
				else if(StraightTowardsV2(actionPoint, 2f))
				{
					// 设置为 不受伤
					getDamageTrigger = false;
					this.currentAction = AI.Action.none;
					SetTriggerAttack2();
				}
			}
		}
		// 跳跃攻击
		else if(currentAction == AI.Action.jumpAttack)
		{
			if(actionStep == 0)
			{
                // 绝对坐标的跳跃
				if(JumpTowardsV2(actionPoint))
				{
					// If facing the target, the dive aims at the target's X. Otherwise it goes 4
					// units forward. Both dives drop 6 units as step 1.
					SetTriggerJumpAttack();

					if(IsFacingV2(this.AlertTarget.transform.position))
					{
                        // 相对坐标的直线移动到跟随目标控制
                        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, -6, 1, AI.Action.jumpAttack);
					}
					else
					{
                        // 相对坐标的直线移动到跟随目标控制
                        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 4, AI.Target.self, -6, 1, AI.Action.jumpAttack);
					}

					// Opens the guard window for the dive.
					getDamageTrigger = true;
				}
			}
			else if(actionStep == 1)
			{
				// jumpAttackAttack limits the swing to once per dive, fired the first time the
				// target is within 4 units.
				if(!jumpAttackAttack && DistanceXY(this.AlertTarget.transform.position) < 4f)
				{
					jumpAttackAttack = true;
					SetTriggerJumpAttack1();
				}

				if(StraightTowardsV2(actionPoint, 2f))
				{
					this.currentAction = AI.Action.none;
					SetTriggerJumpAttack2();
				}
			}
			else if(actionStep == 2)
			{
				// Step 2 is entered only from Damageable's guard, which pushes back 2 and up 2.
				// This leg then drops back to ground height.
				if(JumpTowardsV2(actionPoint))
				{
                    // If initPosition.y is 0 and the boss is at y 2, the offset is -2, landing on
                    // initPosition.y.
                    float offsetVertical = this.initPosition.y - transform.position.y;
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2, AI.Target.self, offsetVertical, 3, AI.Action.jumpAttack);
				}
			}
			else if(actionStep == 3)
			{
				if(JumpTowardsV2(actionPoint))
				{
					this.currentAction = AI.Action.none;
					SetTriggerGround();
				}
			}
		}
		// 滑行攻击
		else if (currentAction == AI.Action.moveAttack)
		{
			if(actionStep == 0)
			{
				// Step 0 only ends with MoveAttack1. AnimMoveAttack1 queues step 1, and step 2 is
				// the guard pushback from Damageable.
				if(StraightTowardsV2(actionPoint, 1f))
				{
					this.currentAction = AI.Action.none;
					SetTriggerMoveAttack1();
				}
			}

			if(actionStep == 1)
			{
				if(StraightTowardsV2(actionPoint, 3f))
				{
					this.currentAction = AI.Action.none;
				}
			}

			if(actionStep == 2)
			{
				if(StraightTowardsV2(actionPoint, 1f))
				{
					this.currentAction = AI.Action.none;
				}
			}
		}

		// 技
		else if(currentAction == AI.Action.spell)
		{
			// After the approach, the boss teleports to spellPoint[0] and heads for spellPoint[1]
			// as step 1, with the guard window open.
			if(actionStep == 0)
			{
				// 动作开始 初始化数据 从自己的位置 目标方向偏移一定距离 垂直方向没有偏移 使用当前角色的初始属性 直线移动 时间为2秒
				if(StraightTowardsV2(actionPoint, 2f))
				{
					// 位置移动
					transform.position = this.spellPoint[0].position;
                    // 当前动作改为技
					SetTriggerSpell();
                    // 动作准备
                    ActionMoveTowardsV2(this.spellPoint[1].position, AI.Action.none, this.spellPoint[1].position, 1, AI.Action.spell);
					// 受伤判断 玩家的攻击是否可被角色的伤害排除函数判断已开启攻击
                    getDamageTrigger = true;
				}
			}
			else
			{
				// spellAttack keeps Spell1 to one trigger per pass. AnimSpell clears it, and a
				// guarded hit sets it.
				if(DistanceXY(this.AlertTarget.transform.position) < 1.5f && spellAttack == false)
				{
					spellAttack = true;
					SetTriggerSpell1();
				}

				if(StraightTowardsV2(actionPoint, 4))
				{
					// Step 9 is the last waypoint and hands off to idle.
					if(actionStep == 9)
					{
						ActionToIdle();
					}
					else
					{
						actionStep += 1;
						// Reaching step 4's point sets actionStep 5 and targets spellPoint[5].
						Vector2 nextPoint = spellPoint[actionStep].position;
						ActionMoveTowardsV2(nextPoint, AI.Action.none, nextPoint, actionStep, AI.Action.spell);
					}
				}
			}
		}
	}

    /// <summary>
    /// Returning false means the hit is ignored. It is false when dead, and also when DecAction and
    /// getDamageTrigger are set, damage exceeds 14 and the attacker is in front. A 20-damage
    /// frontal hit during a window is guarded, and a 14-damage one lands.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // 如果已经死亡 则受击无效
        if (this.CurrentHP <= 0)
        {
            return false;
        }

		// 防御外形

        // 若存在决定权
        if (DecAction && getDamageTrigger)
        {
            // 伤害计入判断
            if (damage > 14)
            {
                // 伤害计入大于 14 则朝向判定
                if (IsFacingV2(attackerV2))
                {
                    // 是朝向 则一定判定 后续恢复动作
                    PersistentSingleton<SoundManager>.Instance.PlaySeGuard(transform.position);

                    // 动作判断为 攻击1 暂时关闭受击计算 变更为防御动作 等待后回到攻击1
                    if (currentAction == AI.Action.attack)
                    {
                        // Interrupts the dash with Attack3 and a 2-unit pushback into step 1
                        // braking.
                        getDamageTrigger = false;
                        SetTriggerAttack3();
                        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2, AI.Target.self, 0, 1, AI.Action.attack);
                    }
                    // 动作判断为 跳跃攻击 暂时关闭受击计算 变更为防御动作 跳回初始位如 等待 后回到跳跃降落
                    else if (currentAction == AI.Action.jumpAttack)
                    {
                        getDamageTrigger = false;
                        SetTriggerMove1();
                        // Recoils back 2 and up 2 into jump-attack step 2, which then lands.
                        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2, AI.Target.self, 2, 2, AI.Action.jumpAttack);
                    }
                    // 动作判断为 滑行 暂时关闭受击计算 变更为防御动作 被推开等待 后回到滑行
                    else if (currentAction == AI.Action.moveAttack)
                    {
                        getDamageTrigger = false;
                        SetTriggerMoveAttack3();
                        // Pushes back 3 into slide step 2.
                        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3, AI.Target.self, 0, 2, AI.Action.moveAttack);
                    }
                    else if (currentAction == AI.Action.spell)
                    {
                        getDamageTrigger = false;
                        // Blocks the Spell1 trigger until AnimSpell clears spellAttack.
                        this.spellAttack = true;
                        SetTriggerSpell2();
                    }

                    // 受击效果
                    shake.SetTrigger("Shake");
                    // Guard feedback plays for any guarded hit, even when none of the branches
                    // above matched.
                    CameraShake(0.2f, 0.05f);
                    guardEffect.Fire(isFacingRight);
                    return false;
                }
            }
        }
        // Any hit not guarded above is accepted.
        return true;
    }

	private IEnumerator AIattack()
	{
		// A one-second wind-up. If the boss died meanwhile, no dash starts.
		yield return new WaitForSeconds(1);

		// 如果角色死亡则停止攻击
		if(this.CurrentHP > 0)
		{
			SetTriggerAttack1();

			getDamageTrigger = true;
			// A 25-unit dash as attack step 0, with the guard window open.
			ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 25f, AI.Target.self, 0, 0, AI.Action.attack);
			Singleton<CommonEffectGunner>.Instance.Dash(this.transform.position, isFacingRight);
		}
	}

	private IEnumerator AIattack1()
	{
		yield return new WaitForSeconds(0.5f);
		if(this.CurrentHP > 0)
		{
			SetTriggerAttack1();

			getDamageTrigger = true;
			// The same dash, queued as step 3, so a close pass ends in braking instead of another
			// dash.
			ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 25f, AI.Target.self, 0, 3, AI.Action.attack);
			Singleton<CommonEffectGunner>.Instance.Dash(this.transform.position, isFacingRight);
		}
	}

	/// <summary>
	/// 滑行第一段
	/// </summary>
	public void AnimMoveAttack1()
	{
		// Queues slide step 1, 6 units forward, with the guard window open.
		SetTriggerMoveAttack2();
		// 受伤判断 玩家的攻击是否可被角色的伤害排除函数判断已开启攻击
		getDamageTrigger = true;
		ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 6, AI.Target.self, 0, 1, AI.Action.moveAttack);
	}

	/// <summary>
	/// 滑行第二段
	/// </summary>
	public void AnimMoveAttack2ShieldFalse()
	{
		// Closes the guard window, so any hit is accepted.
		getDamageTrigger = false;
	}

	/// <summary>
	/// 技
	/// </summary>
	public void AnimSpell()
	{
		// Re-arms Spell1 and reopens the guard window.
		spellAttack = false;
		getDamageTrigger = true;
	}

	// Sabito boss start
	public override void BossIntroEnter()
	{
		// Intro sound and dialogue play immediately. Control starts after the coroutine's delay.
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(6);
		StartCoroutine(AISabitoIntro());
	}

	private IEnumerator AISabitoIntro()
	{
		yield return new WaitForSeconds(2);

		// From here AutoDecision runs and guarding becomes possible.
		DecAction = true;

		// Intro step 0 jumps 2 up and 1.5 forward. UpdateAction then chains step 1.
		ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.jump, AI.Target.self, 1.5f, AI.Target.self, 2, 0, AI.Action.intro);
	}

	public override void Deathrattle()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[4]);
		Singleton<DialogueBox>.Instance.StartDialogue(10);
		// Snaps to ground height so the stone death animation plays on the floor.
		transform.position = new Vector2(transform.position.x, initPosition.y);
		// 死亡动画触发
		stone.SetTrigger("Death");
		// With no subscribers the null-conditional does nothing.
		LevelManager.onVictory?.Invoke();
	}
}
