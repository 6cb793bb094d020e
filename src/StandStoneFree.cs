/*
 * The stand that does Stone Free's attacks. SetDmg derives four damager values from an attack stat
 * and records them as the crit baseline. Animation events grow the move-attack sprite out to its
 * width and shrink it back. At each swing, the crit roll, enabled by CriticalStrikeInit, either
 * scales all damage or restores the baseline.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StandStoneFree : PlayerStand
{
    [SerializeField]
    private Damager[]           damager;
    [SerializeField]
    private UnityEngine.SpriteRenderer      moveAttackSprite;
    [SerializeField]
    private DamagerFloatNumber  damagerFloatNumber;

    private int[]   initDmg = new int[4];
    // move
    private float   moveAttackWidth     =   4;
    // cd
    private float   cdTime1             =  0.1f;
    private float   cdTime              = 0.25f;
    private bool    criticalStrike;
    /// <summary>
    /// Crit values used until CriticalStrikeInit replaces them: 35% and x1.5.
    /// </summary>
    private float   procChance         = 0.35f;
    private float   criticalDamage     =  1.5f;

    public void SetDmg(int atk)
    {
        damager[0].SetDmg((int)(atk * .5f));
        damager[1].SetDmg((int)(atk * 1.8f));
        damager[2].SetDmg((int)(atk * .9f));
        damager[3].SetDmg((int)(atk * .5f));

        // Reads back .damage after SetDmg; atk 10 gives a baseline of 5, 18, 9 and 5.
        for (int i = 0; i < initDmg.Length; i++)
            initDmg[i] = damager[i].damage;
    }

    // Move Attack
    public void SetMoveAttackWidth(int width)
    {
        moveAttackWidth = width;
    }

    private void AnimMoveAttackFire()
    {
        StartCoroutine(MoveAttackFire());
    }

    private IEnumerator MoveAttackFire()
    {
        float cdValue = cdTime1;
        while (cdValue > 0)
        {
            // The sprite grows linearly over cdTime1 and never drops below 1. With width 4,
            // halfway through it is 2, which puts damager[1] at x = 1, the sprite's tip.
            var value = Mathf.Clamp((1 - cdValue/cdTime1) * moveAttackWidth, 1, 20);
            moveAttackSprite.size = new Vector2(value, 1);
            damager[1].transform.localPosition = new Vector2(value - 1, 0);

            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            yield return null;
        }
        // The final size is set exactly, because the loop ends before progress reaches 1.
        moveAttackSprite.size = new Vector2(moveAttackWidth, 1);
        damager[1].transform.localPosition = new Vector2(moveAttackWidth - 1, 0);
    }

    private void AnimMoveAttackBack()
    {
        StartCoroutine(MoveAttackBack());
    }

    private IEnumerator MoveAttackBack()
    {
        float cdValue = cdTime;
        while (cdValue > 0)
        {
            // The sprite shrinks from full width down to 1 over 0.25 s. damager[1] stays where the
            // extension left it.
            moveAttackSprite.size = new Vector2(Mathf.Clamp(cdValue/cdTime * moveAttackWidth, 1, 20), 1);
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            yield return null;
        }
    }

    public void CriticalStrikeInit(float pc, float cd)
    {
        criticalStrike = true;
        procChance = pc;
        criticalDamage = cd;
    }

    private void CriticalStrike()
    {
        if (!criticalStrike) return;
        if (Random.value < procChance)
        {
            damagerFloatNumber.type = 3;
            for (int i = 0; i < initDmg.Length; i++)
            {
                // The product is truncated; a baseline of 18 at x1.5 gives 27.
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

    private void AnimClearIgnoreList()
    {
        // The roll happens first, so every swing gets fresh crit-or-normal damage before its
        // ignore lists are cleared.
        CriticalStrike();
        for (int i = 0; i < damager.Length; ++i)
        {
            damager[i].ClearIgnoreList();
        }
    }
}
