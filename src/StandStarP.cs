/*
 * The stand that does Jotaro's attacks. SetDamage derives four damager values from an attack stat.
 * Once CriticalStrikeInit snapshots them as a baseline, the CriticalStrike roll at each swing
 * doubles all four or restores them from that baseline.
 */
using UnityEngine;

public class StandStarP : PlayerStand
{
    [SerializeField]
    private Damager[]           damager;
    [SerializeField]
    private GunnerPosition      jjArt;
    [SerializeField]
    private DamagerFloatNumber  damagerFloatNumber;

    private bool                criticalStrike;
    
    private readonly float      procChance      = 0.2f;
    private readonly float      criticalDamage  =   2f;

    /// <summary>
    /// The baseline that crit rolls restore from. It is filled only by CriticalStrikeInit and
    /// JumpJumpUp, and damager needs at least four entries.
    /// </summary>
    private int[]   initDmg = new int[4];

    public void SetSkin()
    {
        animator.SetFloat("Skin", 1);
    }

    public void SetDamage(int atk)
    {
        // The cast truncates; atk 10 gives 6, 24, 20 and 15.
        damager[0].damage = (int)(atk * 0.6f);
        damager[1].damage = (int)(atk * 2.4f);
        damager[2].damage = (int)(atk * 2f);
        damager[3].damage = (int)(atk * 1.5f);
    }

    public void CriticalStrikeInit()
    {
        criticalStrike = true;
        // Damage set after this call is not in the baseline and is overwritten on the next roll.
        for (int i = 0; i < initDmg.Length; i++)
            initDmg[i] = damager[i].damage;
    }

    /// ----------------------------------------
    /// called by animation
    /// ----------------------------------------
    private void CriticalStrike()
    {
        if (!criticalStrike) return;
        if (Random.value < procChance)
        {
            damagerFloatNumber.type = 3;
            for (int i = 0; i < initDmg.Length; i++)
            {
                // A crit doubles each value; a baseline of 24 becomes 48. Type 3 marks the float
                // number as a crit.
                damager[i].damage = (int)(initDmg[i] * criticalDamage);
            }
        }
        else
        {
            damagerFloatNumber.type = 0;
            for (int i = 0; i < initDmg.Length; i++)
            {
                damager[i].damage = initDmg[i];
            }
        }
    }

    private void AnimAttackClear()
    {
        // The roll comes before clearing, so each swing's damage is chosen before it can hit
        // anything.
        CriticalStrike();

        for (int i = 0; i < damager.Length; ++i)
        {
            damager[i].ClearIgnoreList();
        }
    }
    /// ----------------------------------------


    /// jj
    public void AnimJumpJumpArt()
    {
        jjArt.Fire(true, null);
    }

    public void MoveAttackFinger()
    {
        // called from Jotaro's Upgrade (his Awake), before this stand's Awake sets animator
        GetComponent<Animator>().SetFloat("finger", 1);
    }

    /// <summary>
    /// called by script Jotaro
    /// 跳跃威力20
    /// </summary>
    public void JumpJumpUp()
    {
        damager[3].damage = 20;
        // The baseline is updated too, so later crit rolls keep 20 rather than restoring the old
        // value.
        initDmg[3] = damager[3].damage;
    }
}
