/*
 * A player character built on pooled emerald summons. A jump summons one emerald, plus a second
 * one while the unlock-6 cooldown is ready. The airborne spell places a web and an art object at
 * the camera position, and animation events then summon emeralds at spellPoints. The grounded
 * spell has a combo variant when unlock 4 is set and a target is in range. That variant stops time
 * for 7.5 s, pauses the game timer and activates SupportJos aimed at the target's x.
 * AnimComboAudio resumes the timer at step 2 and triggers the stand's spell at step 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Kakyoin : PlayerControl
{
    [Header("Kakyoin")]
    [SerializeField]
    private StandHGreen         standHGreen;
    [SerializeField]
    private SimpleObjectPooler  pollerEmerald;
    [SerializeField]
    private SimpleObjectPooler  pollerBullet;
    private GameObject          emerald;

    [SerializeField]
    private GunnerPosition      jjArt;
    [SerializeField]
    private Transform[]         JJTransform;
    /// <summary>
    /// Work is only true after Upgrade calls Init for unlock 6, so before that every jump gives a
    /// single emerald.
    /// </summary>
    [SerializeField]
    private PlayerCD            jj1cd;  // JumpJump1cd

    // spell
    private bool                josSpt;

    [SerializeField]
    private AudioClip[]         comboAudio;

    [SerializeField]
    private AreaFindTarget      areaFindTarget;
    private GameObject          alertTarget;
    [SerializeField]
    private SupportJos          supportJos;
    
    /// <summary>
    /// A base of 4, or 6 with unlock 1; applied once at the end of Upgrade.
    /// </summary>
    private int                 mpRegen = 4;
    private readonly int        spellCost = 100;

    private void Start()
    {
        cameraGO = GameObject.FindGameObjectWithTag("MainCamera");

        if (TempData.GetAvatarKak() == 1)
        {
            SetFloatSkin(1);
        }
    }

    protected override void Upgrade()
    {
        for (int i = 0; i < 8; i++)
        {
            if (TempData.GetKakSkillUnlocked(i) == 1)
            {
                switch (i)
                {
                    case 0 : MaximumHP += 30;
                        break;
                    case 1 : mpRegen += 2;
                        break;
                    case 2 : standHGreen.Bullet1Enable();
                        break;
                    case 3 : playerMP.UpdataMP(100);
                        break;
                    case 4 : josSpt = true;
                        break;
                    case 5 : standHGreen.BulletMEnable();
                        break;
                    case 6 : jj1cd.Init();
                        break;
                    case 7 : spellAirEnable = true;
                        break;
                }
            }
        }

        // Regen is set after the loop so the unlock-1 bonus is already included.
        playerMP.SetMpRegen(mpRegen);
    }

    // JJ
    private void AnimJumpJump()
    {
        // With the cooldown ready a jump summons emeralds at both JJTransform points, which also
        // starts the cooldown.
        SummonEmerald(JJTransform[0].position);
        if (jj1cd.Work())
        {
            SummonEmerald(JJTransform[1].position);
        }

        jjArt.Fire(true, null);
    }

    protected override void CharSkill()
    {
        if (grounded)
        {
            // cost mp
            if (!playerMP.CostToAttack(spellCost)) return;

            // The 100 MP has already been paid, so without the unlock or a target the normal spell
            // plays instead.
            alertTarget = areaFindTarget.GetTarget();
            if (josSpt && alertTarget != null)
            {
                SetTriggerCombo();

                TheWorld();

                StartCoroutine(SpellTheWorldExit());

                // The game timer stays paused until AnimComboAudio(2) resumes it.
                GameTimer.Instance.Timing(false);

                supportJos.gameObject.SetActive(true);
                // Only the target's x is passed on; SupportJos draws its line at that x.
                supportJos.SetAlertTargetX(alertTarget.transform.position.x);
                return;
            }

            // audio
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);

            SetTriggerSpell1();

            playerStand.SetTriggerSpell1(isFacingRight);
        }
        else
        {
            SpellAir();
        }
    }

    public GameObject         Web;
    public GameObject         Artistic;

    // transform and v2
    public Transform[]        spellPoints;
    private GameObject        cameraGO;
    private Vector2           cameraV2;
    private Vector2           artisticOffset = new Vector2(9, 0);
    private bool              spellAirEnable;
    private bool              once;
    
    private void SpellAir()
    {
        if (!spellAirEnable) return;
        if (once) return;
        // Nothing in this class clears once, so the airborne spell triggers at most once per
        // Kakyoin.
        once = true;

        if (audioSpellAir != null)
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);

        SetTriggerSpell();
    }

    // 隐藏的角色攻击 放置在镜头位置
    // dot设置在transform
    // Spell_SpawnWeb
    private void AnimSpellAir()
    {
        // The camera position is cut to two dimensions, so the spawns use the camera's x and y
        // only.
        cameraV2 = cameraGO.transform.position;

        Instantiate(Web, cameraV2, Quaternion.identity);
        
        // emerald
        spellPoints[0].position = cameraV2;
        
        // The art object goes 9 units right of the web; with the camera at (3, 1) it lands at (12,
        // 1).
        cameraV2 += artisticOffset;
        Instantiate(Artistic, cameraV2, Quaternion.identity);
    }

    private void AnimSpellJJ(int i)
    {
        SummonEmerald(spellPoints[i].position);
    }

    private void SummonEmerald(Vector2 v2)
    {
        // Each emerald gets the bullet pooler before activation, so its first shot can use it.
        emerald = pollerEmerald.GetPooledGameObject();
        emerald.transform.position = v2;
        emerald.GetComponent<KakyoinEmerald>().SetPooler(pollerBullet);
        emerald.SetActive(true);
    }

    private IEnumerator SpellTheWorldExit()
    {
        yield return new WaitForSeconds(7.5f);

        TheWorldExit();
    }

    private void AnimComboAudio(int i)
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(comboAudio[i]);
        // Step 2 resumes the game timer paused by the combo spell; step 3 fires the stand's spell.
        if (i == 2)
        {
            GameTimer.Instance.Timing(true);
        }
        else if (i == 3)
        {
            playerStand.SetTriggerSpell1(isFacingRight);
        }
    }
}
