using UnityEngine;

/// <summary>
/// Stand for Polnareff: guard pose, the upgrade-6 extra air jump, and the timed spell that raises
/// its damage (with the Avdol upgrade its hits also burn).
/// </summary>
public class StandSilverC : PlayerStand
{
    [SerializeField]
    private Damager[]   damager;
    [SerializeField]
    private Buff        fireBuff;

    private readonly float spellMult = 2f;
    private int[] initDmg;

    /// <summary>
    /// called by script Polnareff, the second air jump of upgrade 6
    /// </summary>
    public void IggyJump()
    {
        animator.SetTrigger("IggyJump");
    }

    /// <summary>
    /// called by script Polnareff; the block itself is decided in Polnareff.Damageable
    /// </summary>
    public void Guard()
    {
        animator.SetTrigger("Guard");
    }

    /// <summary>
    /// on: damage times spellMult, and the burning buff with avdSpt; off: back to the base damage.
    /// </summary>
    public void Spell(bool on, bool avdSpt)
    {
        // 第一次开启时记下基础伤害，重复开启不会叠加
        if (initDmg == null)
        {
            initDmg = new int[damager.Length];
            for (int i = 0; i < damager.Length; i++)
                initDmg[i] = damager[i].damage;
        }

        for (int i = 0; i < damager.Length; i++)
        {
            damager[i].damage = on ? (int)(initDmg[i] * spellMult) : initDmg[i];
            damager[i].buff = on && avdSpt ? fireBuff : null;
        }
    }

    /// ----------------------------------------
    /// called by animation
    /// ----------------------------------------
    private void AnimAttackClear()
    {
        for (int i = 0; i < damager.Length; ++i)
        {
            damager[i].ClearIgnoreList();
        }
    }
}
