/*
 * Sets up a player character from its unlocked skill flags, casts a spell through its stand, and
 * lets a flame guard absorb hits once it is enabled. Upgrade reads eight unlock flags and switches
 * on HP, MP and stand buffs. CharSkill pays for the main spell when MP allows. When MP is short
 * and flag 6 is set, it instead casts an alternate stand spell that only the attack cooldown
 * limits. While the guard is active, Damageable asks it whether a hit lands.
 */
using UnityEngine;

public class Avdol : PlayerControl
{
    [Header("Avdol")]
    [SerializeField]
    private StandMRed standMRed;
    [SerializeField]
    private GameObject victoryGo;

    //skill
    private bool skill5;
    [SerializeField]
    private AvdolFlameGuard flameGuard;
    private bool flameGuardEnable;


    private readonly int spellCost = 100;


    protected override void Upgrade()
    {
        // Each of the eight unlock indices maps to exactly one effect, and a flag value other than
        // 1 leaves that effect off.
        for (int a = 0; a < 8; a++)
        {
            if (TempData.GetAvdSkillUnlocked(a) == 1)
            {
                switch (a)
                {
                    case 0:
                        MaximumHP += 30;
                        break;
                    case 1:
                        playerMP.UpdataMP(100);
                        break;
                    case 2:
                        standMRed.AttackBuffEnable();
                        break;
                    case 3:
                        standMRed.SetUpgradeSpellBuff(true);
                        break;
                    case 4:
                        standMRed.LongEnable();
                        break;
                    case 5:
                        standMRed.AddBuffEnable();
                        break;
                    case 6:
                        // Index 6 sets skill5, which lets CharSkill cast the alternate spell
                        // without spending MP.
                        skill5 = true;
                        break;
                    case 7:
                        FlameGuardEnable();
                        break;
                }
            }
        }
    }

    protected override void CharSkill()
    {
        // The MP spell comes first. With at least 100 MP the cost is paid here, the skill5 path
        // runs only when MP is short, and otherwise the MP bar blinks.
        if (playerMP.EnoughMP(spellCost))
        {
            playerMP.CostMP(spellCost);
            if (audioSpell.Length != 0)
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[Random.Range(0, audioSpell.Length)]);
            SetTriggerSpell();
            playerStand.SetTriggerSpell(isFacingRight);
        }
        else if (skill5)
        {
            // The free spell is limited by the attack cooldown instead of MP, and the cast is
            // skipped whenever AttackCD reports true.
            if (AttackCD())
                return;
            SetTriggerSpell();
            playerStand.SetTriggerSpell1(isFacingRight);
        }
        else
        {
            playerMP.MpSliderBlink();
        }
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimVictory()
    {
        Instantiate(victoryGo, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Call by object
    /// </summary>
    public void FlameGuardEnable()
    {
        // Damageable checks this flag, not the GameObject's active state.
        flameGuardEnable = true;
        flameGuard.gameObject.SetActive(true);
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A player at zero HP or below takes no further hits.
        if (CurrentHP <= 0)
            return false;

        // While the guard is on, its answer decides whether the hit applies. Once its four charges
        // are spent it returns true, so hits land again.
        if (flameGuardEnable)
            return flameGuard.Damageable();
        else
            return true;
    }
}
