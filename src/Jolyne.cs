/*
 * Sets up a player character from arcade upgrade levels and runs its ground and air spells.
 * Upgrade multiplies each bought level by that upgrade's Data value to set HP, MP regen, stand
 * damage and web stats, and it unlocks extra spell variants. CharSkill goes through a 100 MP cost
 * check. It then fires the plain web or air spell, or, with the matching unlock, calls TheWorld
 * and stops the game timer for a combo; a later animation event restores both. Damageable lets a
 * summoned shield decide hits when that unlock is set.
 */
using UnityEngine;

public class Jolyne : PlayerControl
{
    [Header("Jolyne")]
    [SerializeField]
    private StandStoneFree standStoneFree;
    private GameObject cameraGO;

    //Arcade
    private AllArcadeUpgrade allArcadeUpgrade;

    //Spt
    [SerializeField]
    private AreaFindTarget areaFindTarget;
    private GameObject alertTarget;

    //Web
    [Header("web")]
    [SerializeField]
    private SimpleObjectPooler weblPooler;
    private bool spellWebL;
    [SerializeField]
    private PlayerCD websCD;
    [SerializeField]
    private SimpleObjectPooler websPooler;

    //Cry
    [Header("spt")]
    [SerializeField]
    private AudioClip[] jotJln;
    [SerializeField]
    private SimpleObjectPooler jotPooler;
    private bool jotSpt;

    //Wet
    [SerializeField]
    private SptWet speWet;
    private bool wetSpt;
    [SerializeField]
    private AudioClip[] wetJln;

    //Ans
    [SerializeField]
    private SptAns sptAns;
    private bool ansSpt;

    private readonly int spellCost = 100;

    int webDur = 5;
    int weblDmg = 2;
    int websDmg = 2;
    float webMoveSpeedMult = 1;

    int jotDmg = 1;

    int wetDmg = 30;

    private void Start()
    {
        // Upgrade also looks up the main camera that the web events need, so webs fired before
        // Start would have no camera.
        Upgrade();
    }

    protected override void Upgrade()
    {
        cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
        //arcade
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();
        // Example: with level 2 and a Data value of 10, MaximumHP is 100 + 2 × 10 = 120. Data is
        // truncated to int before multiplying.
        MaximumHP = 100 + TempData.GetArcUpgrade(0) * (int)allArcadeUpgrade.arcadeUpgrades[0].Data;
        playerMP.SetMpRegen(4 + TempData.GetArcUpgrade(1) * (int)allArcadeUpgrade.arcadeUpgrades[1].Data);
        if (TempData.GetArcUpgrade(10) >= 1)
            playerMP.UpdataMP(100);
        airJumpTimes = 1;
        // Base spell damage. It feeds the stand, the web damage (80 percent, truncated, so 10
        // gives 8) and the Jot and Wet damage below.
        int spellAtk = 10 + TempData.GetArcUpgrade(2) * (int)allArcadeUpgrade.arcadeUpgrades[2].Data;
        standStoneFree.SetDmg(spellAtk);
        standStoneFree.SetMoveAttackWidth(4 + TempData.GetArcUpgrade(6) * (int)allArcadeUpgrade.arcadeUpgrades[6].Data);
        if (TempData.GetArcUpgrade(9) >= 1)
            standStoneFree.CriticalStrikeInit(0.35f, 1.5f);

        //web
        spellWebL = true;
        websCD.Init();
        // The small web cooldown is 12 minus the level times Data.
        websCD.SetCD(12 - TempData.GetArcUpgrade(7) * (int)allArcadeUpgrade.arcadeUpgrades[7].Data);
        // The speed multiplier falls from 1 by the level times Data, and unlike the other stats it
        // is not cast to int.
        SetWeb(5, (int)(spellAtk * 0.8f), 1 - (TempData.GetArcUpgrade(8) * allArcadeUpgrade.arcadeUpgrades[8].Data));

        //Spt
        if (TempData.GetArcUpgrade(3) >= 1)
        {
            jotSpt = true;
            // Rounded, so a spellAtk of 10 gives 6.
            jotDmg = Mathf.RoundToInt(spellAtk * 0.6f);
        }

        if (TempData.GetArcUpgrade(4) >= 1)
        {
            wetSpt = true;
            // Twice spellAtk, so 10 gives 20, replacing the default of 30.
            wetDmg = spellAtk * 2;
        }

        if (TempData.GetArcUpgrade(5) >= 1)
        {
            ansSpt = true;
        }
    }

    protected override void JumpJump()
    {
        DoJumpJump();
    }

    //JJ
    private void DoJumpJump()
    {
        // The air jump has no attack-cooldown check. Each one also tries a small web, which websCD
        // limits separately.
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[Random.Range(0, audioJumpJump.Length)]);
        SetTriggerJumpJump();
        playerStand.SetTriggerJumpJump(isFacingRight);
        vy = airJumpVelocity;
        curAirJumpTime -= 1;
        JumpJumpWeb();
    }

    protected override void CharSkill()
    {
        if (grounded)
        {
            //web
            if (!spellWebL)
                return;
            // CostToAttack decides whether the cast goes ahead; if it returns false nothing else
            // happens.
            if (!playerMP.CostToAttack(spellCost))
                return;

            //Spt
            if (wetSpt)
            {
                // The Wet combo calls TheWorld and stops the game timer. Only AnimWetJlnAudio(1)
                // undoes both, so the combo animation must reach that event.
                TheWorld();
                Singleton<GameTimer>.Instance.Timing(false);
                PlayCombo();
                WetSummon();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
                PlaySpell();
            }
        }
        else //air
        {
            if (!playerMP.CostToAttack(spellCost))
                return;

            // The target is looked up only after the cost check has passed.
            alertTarget = areaFindTarget.GetTarget();
            // The Jot combo needs a target. AnimJotAudio(2) later restores time and the timer and
            // applies the air-spell hit to this same alertTarget.
            if (jotSpt && alertTarget != null)
            {
                TheWorld();
                Singleton<GameTimer>.Instance.Timing(false);
                PlayComboAir();
                JotSummon();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
                PlaySpellAir();

                if (alertTarget != null)
                {
                    // The target gets CtrlFalseActionNone(3) and AIStateOraOra, and AnimKnockback
                    // later calls AIStateNormal on it.
                    alertTarget.GetComponent<AI>().CtrlFalseActionNone(3);
                    alertTarget.GetComponent<Unit>().AIStateOraOra();
                    CameraShake(3, 0.2f);
                }

                playerStand.SetTriggerSpell(isFacingRight);
            }
        }
    }

    //web
    private void SetWeb(int dur, int dmg, float moveSpeedMult)
    {
        webDur = dur;
        weblDmg = dmg;
        // Both web sizes share one damage value.
        websDmg = dmg;
        webMoveSpeedMult = moveSpeedMult;
    }

    //web
    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimSpellWeb()
    {
        // The large web is placed at the camera's centre; the small one uses the player's x and
        // the camera's y.
        weblPooler.GetPooledGameObject().GetComponent<JolyneWeb>().Fire(new Vector2(cameraGO.transform.position.x, cameraGO.transform.position.y), webDur, weblDmg, webMoveSpeedMult);
    }

    //web
    private void JumpJumpWeb()
    {
        // When websCD.Work returns false, this jump releases no web.
        if (!websCD.Work())
            return;
        websPooler.GetPooledGameObject().GetComponent<JolyneWeb>().Fire(new Vector2(transform.position.x, cameraGO.transform.position.y), webDur, websDmg, webMoveSpeedMult);
    }

    //Spt
    private void JotSummon()
    {
        jotPooler.GetPooledGameObject().GetComponent<SptJot>().Summon(alertTarget.transform.position, isFacingRight, jotDmg);
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimJotAudio(int i)
    {
        // jotJln holds voice and effect clips in pairs: event i plays entries 2i and 2i+1, so
        // event 2 needs at least six clips.
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(jotJln[i * 2]);
        PersistentSingleton<SoundManager>.Instance.PlaySE(jotJln[i * 2 + 1], transform.position);
        // Event 2 ends the combo. Time and the timer resume, and then the same hit as the plain
        // air spell is applied to alertTarget.
        if (i == 2)
        {
            TheWorldExit();
            Singleton<GameTimer>.Instance.Timing(true);
            alertTarget.GetComponent<AI>().CtrlFalseActionNone(3);
            alertTarget.GetComponent<Unit>().AIStateOraOra();
            CameraShake(3, 0.2f);
            playerStand.SetTriggerSpell(isFacingRight);
        }
    }

    //Spt
    private void AnimKnockback()
    {
        if (alertTarget != null)
        {
            alertTarget.GetComponent<Unit>().AIStateNormal();
            // AIStateNormal is always called, but knockback is skipped when the target's HP is
            // exactly 0.
            if(alertTarget.GetComponent<AI>().CurrentHP != 0)
                alertTarget.GetComponent<AI>().KnockbackLookAtMe();
        }
    }

    //wet
    private void WetSummon()
    {
        speWet.Summon(transform.position, wetDmg);
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimWetJlnAudio(int i)
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
        // Event 1 ends the Wet combo, undoing the TheWorld call and the timer stop made in
        // CharSkill.
        if (i == 1)
        {
            TheWorldExit();
            Singleton<GameTimer>.Instance.Timing(true);
        }
    }

    //Ans
    public override bool Damageable(Vector2 attackerV2,int damage)
    {
        // A player at zero HP or below takes no damage. With the Ans unlock, sptAns.Summon(this)
        // decides whether the hit lands.
        if (CurrentHP <= 0)
            return false;

        if (ansSpt)
            return sptAns.Summon(this);
        else
            return true;
    }
}
