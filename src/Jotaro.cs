/*
 * A player character whose abilities come from unlock flags read in Upgrade. Two of them are a 20%
 * chance to evade hits and an airborne spell. The grounded spell costs 100 MP. It pins the nearest
 * target found by areaFindTarget for 3.3 s, and the AnimKnockback animation event releases and
 * knocks it back. The airborne spell costs the same and stops time for five seconds, using
 * TheWorld, the paused BGM and a colour effect. SpellTheWorldExit counts the five seconds down on
 * a UI fill and then restores all three. The countdown UI being active marks a time stop in
 * progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Jotaro : PlayerControl
{
    [Header("Jotaro")]
    [SerializeField]
    private StandStarP          standStarP;
    [SerializeField]
    private GameObject          ui;
    [SerializeField]
    private Image               fill;

    [SerializeField]
    private AreaFindTarget      areaFindTarget;
    private GameObject          alertTarget;
    
    [SerializeField]
    private AudioClip           theWorld;

    private bool                spell9;
    private bool                evasion;
    /// <summary>
    /// Used for both spells; CostToAttack returning false cancels the spell before any effect.
    /// </summary>
    private readonly int        spellCost   = 100;

    /// <summary>
    /// Length in seconds of the airborne time stop.
    /// </summary>
    private float               dur         = 5;

    /// <summary>
    /// A 20% chance per hit, only once unlock 3 sets evasion.
    /// </summary>
    private float               passiveEvasion = 0.2f;

    protected override void Upgrade()
    {
        // Unlocks are indices 0 to 7. Each one unlocked applies its bonus once per call, in index
        // order.
        for (int i = 0; i < 8; i++)
        {
            if (TempData.GetJotSkillUnlocked(i) == 1)
            {
                switch(i)
                {
                    case 0 : MaximumHP += 30;
                        break;
                    case 1 : playerMP.SetMpRegen(5);
                        break;
                    case 2 : playerMP.UpdataMP(100);
                        break;
                    case 3 : evasion = true;
                        break;
                    case 4 : standStarP.MoveAttackFinger();
                        break;
                    case 5 : standStarP.JumpJumpUp();
                        break;
                    case 6 : standStarP.CriticalStrikeInit();
                        break;
                    case 7 : spell9 = true;
                        break;
                }
            }
        }
    }

    private void Start()
    {
        if (TempData.GetAvatarJot() == 1)
        {
            // The alternate skin is also set on the stand, so both match.
            SetFloatSkin(1);    // 星金
            standStarP.SetSkin();
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0) return false;

        if (evasion)
        {
            if (Random.value < passiveEvasion)
            {
                FloatImg.Instance.FloatNumber(transform.position, -1, 0);
                return false;
            }
        }
        
        return true;
    }

    protected override void CharSkill()
    {
        if (grounded)
        {
            // cost
            if (!playerMP.CostToAttack(spellCost)) return;

            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
            
            SetTriggerSpell();

            // setalerttarget
            alertTarget = areaFindTarget.GetTarget();
            if (alertTarget != null)
            {
                // The target is held for 3.3 s, covering the spell animation until AnimKnockback.
                alertTarget.GetComponent<AI>().CtrlFalseActionNone(3.3f);
                alertTarget.GetComponent<Unit>().AIStateOraOra();

                // The camera only shakes when a target was caught.
                CameraShake(3, 0.2f);
            }

            // The stand's spell plays whether or not a target was found.
            playerStand.SetTriggerSpell(isFacingRight);
        }
        else
        {
            // The air spell needs unlock 7; without it, or while its time stop runs, the skill does
            // nothing and costs nothing.
            if (spell9 && !ui.activeSelf)
            {
                // cost
                if (!playerMP.CostToAttack(spellCost)) return;

                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
                PersistentSingleton<SoundManager>.Instance.PlaySE(theWorld, transform.position);

                SetTriggerSpell1();

                TheWorld();

                PersistentSingleton<SoundManager>.Instance.PauseBGM();
                Singleton<TheWorldColorS>.Instance.TheWorld();

                StartCoroutine(SpellTheWorldExit());
            }
        }
    }

    private IEnumerator SpellTheWorldExit()
    {
        ui.SetActive(true);

        // The fill falls from 1 to 0 as time runs out; with 2.5 s left it is 2.5 / 5 = 0.5.
        float cdValue = dur;

        while (cdValue > 0)
        {
            fill.fillAmount = cdValue/dur;

            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);

            yield return null;
        }

        TheWorldExit();

        PersistentSingleton<SoundManager>.Instance.PlayBGM1();
        Singleton<TheWorldColorS>.Instance.TheWorldExit();

        // Hiding the UI again is what allows the next airborne spell.
        ui.SetActive(false);
    }
    
    private void AnimKnockback()
    {
        // Runs only if the grounded spell caught a target. A target whose HP is exactly 0 is
        // returned to normal but not knocked back.
        if (alertTarget != null)
        {
            alertTarget.GetComponent<Unit>().AIStateNormal();
            if (alertTarget.GetComponent<AI>().CurrentHP != 0)
                alertTarget.GetComponent<AI>().KnockbackLookAtMe();
        }
    }
}
