/*
 * Drives a player character whose spell stops time. The spell's animation event spends MP, sets
 * the time-stop flags, pauses the music and tints the scene. A coroutine then counts down the
 * duration on a UI bar and undoes all of this. Knives fired during the stop get TheWorld on their
 * BulletVelocity, and when it ends every DioKnife in the scene gets TheWorldExit. With the index-5
 * unlock, one road roller strike is allowed per stop. Upgrade turns unlock flags into stat
 * changes, and animation events spawn a pooled ground slam and lock movement around attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dio : PlayerControl
{
    [Header("Dio")]
    [SerializeField]
    private StandTheWorld standTheWorld;
    [SerializeField]
    private GunnerVelocity gunnerKnife;

    //skill
    private bool skill7;

    //TheWorld
    private DioKnife[] knives;
    [SerializeField]
    private AudioClip jumpJumpSE;
    [SerializeField]
    private SimpleObjectPooler slamPooler;
    private GameObject slamGO;
    private bool jjDmgUp;

    private bool ableRoadRoller;
    [SerializeField]
    private AudioClip roadRoller;
    [SerializeField]
    private GunnerPosition gunnerSlam1Effect;

    //skill6
    private bool skill6;
    [SerializeField]
    private SpriteRenderer roadRollerSprite;
    [SerializeField]
    private Sprite roadRoller1;
    private int roadRollerAudio;

    [SerializeField]
    private AudioClip theWorld;

    //ui
    [SerializeField]
    private GameObject ui;
    [SerializeField]
    private Image fill;
    /// <summary>
    /// Time-stop length in seconds of scaled time; unlock index 4 adds one, giving 6.
    /// </summary>
    private float dur = 5f;
    private bool theWorldIng;

    private readonly int spellCost = 100;

    private void Start()
    {
        // This check only has an effect if Upgrade has already set skill7 by the time Start runs.
        if (skill7)
            gunnerKnife.raycastAccurate = 5;
        if (TempData.GetAvatarDio() == 1)
            SetFloatSkin(1);

        // Stages 19 and 31 swap in the alternate road roller sprite and pick audioSpellAir[1]
        // instead of [0] for the road roller voice.
        if (TempData.GetStageID() == 19 || TempData.GetStageID() == 31)
        {
            roadRollerSprite.sprite = roadRoller1;
            roadRollerAudio = 1;
        }
    }

    protected override void Upgrade()
    {
        for (int a = 0; a < 8; a++)
        {
            if (TempData.GetDioSkillUnlocked(a) == 1)
            {
                switch (a)
                {
                    case 0:
                        MaximumHP += 30;
                        break;
                    case 1:
                        playerMP.SetMpRegen(5);
                        break;
                    case 2:
                        playerMP.UpdataMP(100);
                        break;
                    case 3:
                        standTheWorld.MoveAttackUp();
                        break;
                    case 4:
                        dur += 1;
                        break;
                    case 5:
                        skill6 = true;
                        break;
                    case 6:
                        skill7 = true;
                        break;
                    case 7:
                        jjDmgUp = true;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// overridde
    /// </summary>
    protected override void JumpAttack()
    {
        if (AttackCD())
            return;

        SetTriggerJumpAttack();
    }

    protected override void JumpJump()
    {
        if (AttackCD())
            return;
        SetTriggerJumpJump();
        // The air jump resets vertical speed to the air-jump velocity and uses up one remaining
        // air jump.
        vy = airJumpVelocity;
        curAirJumpTime -= 1;
    }

    protected override void CharSkill()
    {
        // The road roller needs an active time stop and the index-5 unlock, and it costs no MP.
        // ableRoadRoller is cleared here and set again only by AnimSpell, so there is at most one
        // strike per stop.
        if (theWorldIng && ableRoadRoller && skill6)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[roadRollerAudio]);
            SetTriggerSpell1();
            ableRoadRoller = false;
        }
        else if (!theWorldIng)
        {
            //	Spell
            if (playerMP.EnoughMP(spellCost))
            {
                // MP is only checked here and is paid later in AnimSpell. A cast in the air is
                // refused even with enough MP.
                if (!grounded)
                    return;
                if (audioSpell != null)
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[Random.Range(0, audioSpell.Length)]);
                PersistentSingleton<SoundManager>.Instance.PlaySE(theWorld, transform.position);
                SetTriggerSpell();
            }
            else
            {
                playerMP.MpSliderBlink();
            }
        }
    }

    /// <summary>
    /// overridde
    /// </summary>
    public override void StateIdle()
    {
        // Idle clears all three movement locks, so locks set by the slam or knife animation events
        // do not outlast a return to idle.
        lockHorizontalMove = false;
        lockTurn = false;
        lockJump = false;
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimGround()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE, transform.position);
        // The pooled slam is placed at the pooler's own transform. With the index-7 unlock its
        // damage is changed through UpdateDmg(30) before it is activated.
        slamGO = slamPooler.GetPooledGameObject();
        slamGO.transform.position = slamPooler.transform.position;
        if (jjDmgUp)
        {
            slamGO.GetComponent<UpdateDamager>().UpdateDmg(30);
        }
        slamGO.SetActive(true);

        // These locks stay until AnimGroundExit or StateIdle clears them.
        lockHorizontalMove = true;
        lockTurn = true;
        lockJump = true;
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimGroundExit()
    {
        lockHorizontalMove = false;
        lockTurn = false;
        lockJump = false;
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimSpell1Effect()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(roadRoller, transform.position);
        CameraShake(1f, 0.2f);
        gunnerSlam1Effect.Fire(true);
    }

	private void AnimSpell()
    {
        // MP is paid when the animation reaches this event, not when CharSkill starts the cast.
        playerMP.CostMP(spellCost);
        theWorldIng = true;
        ableRoadRoller = true;
        TheWorld();
        PersistentSingleton<SoundManager>.Instance.PauseBGM();
        Singleton<TheWorldColorS>.Instance.TheWorld();
        // Only this coroutine clears theWorldIng, so the stop and the road roller window last the
        // full duration.
        StartCoroutine(SpellTheWorldExit());
    }

    private IEnumerator SpellTheWorldExit()
    {
        ui.SetActive(true);
        // Example: with dur 5 the bar starts full and shows 0.5 after 2.5 seconds. Mathf.Max
        // clamps the counter at 0, which ends the loop.
        float cdValue = dur;
        while (cdValue > 0)
        {
            fill.fillAmount = cdValue / dur;
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            yield return null;
        }
        theWorldIng = false;
        TheWorldExit();
        PersistentSingleton<SoundManager>.Instance.PlayBGM1();
        Singleton<TheWorldColorS>.Instance.TheWorldExit();

        // A scene-wide search finds every DioKnife, including ones fired during the stop, and
        // releases each through its BulletVelocity.
        knives = FindObjectsOfType<DioKnife>();
        foreach (DioKnife d in knives)
            d.gameObject.GetComponent<BulletVelocity>().TheWorldExit();
        ui.SetActive(false);
    }

    private void AnimKnife()
    {
        // During a stop, every DioKnife in the scene gets TheWorld right after the new knife is
        // fired, including knives that already had it.
        if (theWorldIng)
        {
            gunnerKnife.Fire(isFacingRight);
            knives = FindObjectsOfType<DioKnife>();
            foreach (DioKnife d in knives)
                d.gameObject.GetComponent<BulletVelocity>().TheWorld();
        }
        else
        {
            gunnerKnife.Fire(isFacingRight);
        }
    }

    private void AnimKnifeLock()
    {
        lockHorizontalMove = true;
        lockTurn = true;
        lockJump = true;
    }

    private void AnimKnifeExit()
    {
        lockHorizontalMove = false;
        lockTurn = false;
        lockJump = false;
    }
}
