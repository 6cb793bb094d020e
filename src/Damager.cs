/*
 * Deals area damage every frame. It checks a box of the given size, centred on this transform, for
 * colliders on Layers (triggers included). Each collider is hit once until _ignoredGameObjects is
 * cleared, either on enable, by BulletInit, or by helper components such as DamagerAutoClear and
 * the animation-event clearers. Units on the Player1 or Player2 layers that pass the
 * invulnerability and Damageable checks take damage. Those that survive also get whichever
 * optional effect components are assigned. After a frame with any new collider, the MP, lifesteal,
 * death-animation and bullet-death steps run once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Damager : MonoBehaviour
{
    /// <summary>
    /// The query reports at most ten colliders per frame. Colliders beyond that are not recorded
    /// and can be picked up on a later frame if they still overlap.
    /// </summary>
    private readonly Collider2D[] m_OverlapResults = new Collider2D[10];
    private ContactFilter2D m_ContactFilter;
    private int hitCount;
    private Collider2D m_LastHit;
    /// <summary>
    /// Every overlapped collider is added here whatever its layer, and it stays until
    /// ClearIgnoreList runs.
    /// </summary>
    public List<Collider2D> _ignoredGameObjects = new List<Collider2D>();

    public Vector2 size;
    public LayerMask Layers;

    public int damage = 1;
    public Transform attacker;
    public bool thenAnimDeath;
    [Header("Damage")] [SerializeField] private bool UnInvulnerable;
    public PlayerControl.AnimDmg anim;
    public PlayerControl.PlayerGetDamageCtrlFalseDur PlayerGetDamageCtrlFalseDur;

    [Header("Comp")]
    [SerializeField] private BulletUnit bulletUnit;
    [SerializeField] private DamagerColor damagerColor;
    [SerializeField] private DamagerMoveSpeed damagerMoveSpeed;
    [ SerializeField] private DamagerStun damagerStun;
    [ SerializeField] private DamagerCatch damagerCatch;
    [SerializeField] private DamagerFloatNumber damagerFloatNumber;
    private int floatNumberType;
    [SerializeField] private DamagerBuff damagerBuff;
    [SerializeField] private DamagerHitEffect damagerHitEffect;
    public Buff buff;
    [SerializeField] private DamagerCaught damagerCaught;
    [ SerializeField] private DamagerKnockback damagerKnockback;
    [ SerializeField] private DamagerLifesteal damagerLifesteal;
    [ SerializeField] private DamagerMpToGive damagerMpToGive;

    private PlayerControl playerControl;
    private Unit unit;

    private void Awake()
    {
        // The filter is built once in Awake, so changing Layers afterwards does not change what
        // the box detects.
        m_ContactFilter.layerMask = Layers;
        m_ContactFilter.useLayerMask = true;
        m_ContactFilter.useTriggers = true;

        if (attacker == null)
        {
            // attacker's position is what Damageable and GetDamage receive, so without an assigned
            // attacker the hit comes from this object.
            attacker = transform;
        }
    }

    private void OnEnable()
    {
        ClearIgnoreList();
    }

    private void Update()
    {
        // a is the top-left and b the bottom-right corner. For example, at (4, 2) with size (2,
        // 1), a is (3, 2.5) and b is (5, 1.5).
        Vector2 a = new Vector2(this.transform.position.x - size.x / 2, this.transform.position.y + size.y / 2);
        Vector2 b = new Vector2(this.transform.position.x + size.x / 2, this.transform.position.y - size.y / 2);
        hitCount = Physics2D.OverlapArea(a, b, m_ContactFilter, m_OverlapResults);
        if (hitCount == 0)
        {
            return;
        }
        bool newHit = false;
        for (int i = 0; i < hitCount; i++)
        {
            m_LastHit = m_OverlapResults[i];
            if (_ignoredGameObjects.Contains(m_LastHit))
            {
                // Already hit: skipped, and the others in the area are still checked.
                continue;
            }
            // The collider is recorded before the layer check, so a collider on any other layer in
            // Layers also counts as a new hit and triggers the end-of-frame steps.
            _ignoredGameObjects.Add(m_LastHit);
            newHit = true;

            if (m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player1") || m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player2"))
            {
                unit = m_LastHit.GetComponent<Unit>();
                if (!unit.ReturnInvulnerable() && unit.Damageable(attacker.position, damage))
                {
                    // With damage 0 no damage is dealt, but the effects below still run on the
                    // unit.
                    if (damage != 0)
                    {
                        Damage(unit, damage);
                    }
                    // 若死亡，就不执行效果了
                    if (unit.CurrentHP > 0)
                    {
						// 颜色效果、速度效果、buff效果、HitEffect
						if (damagerColor != null)
						{
							damagerColor.SetUnitColor(unit);
						}
						if (damagerMoveSpeed != null)
						{
							damagerMoveSpeed.SetMoveSpeed(unit);
						}
						if (damagerStun != null)
						{
							damagerStun.SetStun(unit);
						}
                        if (damagerCatch != null)
                        {
                            // The flag is only ever set to true here. Other code reads it through
                            // GetCatch.
                            damagerCatch.SetCatch(true);
                        }
						if (damagerBuff != null)
						{
							damagerBuff.Fire(m_LastHit.transform);
						}
						if (damagerHitEffect != null)
						{
							damagerHitEffect.Fire(m_LastHit.transform.position);
						}
						if (buff != null)
						{
							buff.StartBuff(unit);
						}

						// 限制玩家动作
						// 非玩家不会执行
						playerControl = m_LastHit.gameObject.GetComponent<PlayerControl>();
						if (playerControl != null)
						{
							playerControl.PlayerGetDamageCtrlFalse(PlayerGetDamageCtrlFalseDur);
							playerControl.PlayerAnimDamage(anim);
							if (damagerCaught != null)
							{
								// Caught zeroes the velocity before knockback sets it, so when
								// both are present the knockback velocity is the one that remains.
								damagerCaught.SetKinematic(playerControl);
							}
                            if (damagerKnockback != null)
                            {
                                damagerKnockback.SetKnockback(playerControl);
                            }
						}
					}
                }
            }
        }
        if (!newHit)
        {
            return;
        }
        // These run on any frame with a newly overlapped collider, even when nothing was damaged,
        // so MP and lifesteal can be granted without a hit.
        if (damagerMpToGive != null)
        {
            // These run once per frame no matter how many colliders were newly hit. Three new hits
            // in one frame give MP once.
            damagerMpToGive.UpdataMP();
        }
        if (damagerLifesteal != null)
        {
            // Heal receives the configured damage, not the damage actually taken.
            damagerLifesteal.Heal(damage);
        }

        if (thenAnimDeath)
        {
            // Stopping the Rigidbody2D keeps the object in place while the Death animation plays.
            GetComponent<Animator>().SetTrigger("Death");
            if (GetComponent<Rigidbody2D>() != null)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2( 0, 0);
            }
        }
        if (bulletUnit != null)
        {
            bulletUnit.Death();
        }
    }

    /// <summary>
    /// Without a DamagerFloatNumber component the float-number type is 0.
    /// </summary>
    private void Damage(Unit unit, int dmg)
    {
		// 悬浮字类型
		if (damagerFloatNumber == null)
		{
			floatNumberType = 0;
		} else
		{
			floatNumberType = damagerFloatNumber.type;
		}
		unit.GetDamage(attacker.position, dmg, UnInvulnerable, floatNumberType, 0, true);
    }

    public void ClearIgnoreList()
    {
        _ignoredGameObjects.Clear();
    }

    /// <summary>
    /// Re-enables the component and forgets earlier hits, so a reused bullet can damage the same
    /// targets again.
    /// </summary>
    public void BulletInit()
    {
        this.enabled = true;
        ClearIgnoreList();
    }

    public void SetDmg(int i)
    {
        damage = i;
    }
}
