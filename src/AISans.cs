/*
 * Runs a boss that goes through its attacks in a fixed cycle and, while it has MP, spends MP
 * instead of HP and dodges sideways. AutoDecision advances actionSelect through that cycle. The
 * private Anim methods move the shared GunnerSummon and GunnerVelocity emitters to fixed points
 * before each shot, so one emitter can fire from several places. Those shots launch spears,
 * AISansPlatform platforms and AISansGb summons. Damageable switches to a second phase below 35%
 * HP. The moving and missAnim flags link Damageable, UpdateAction and the Anim methods: a dodge
 * sets moving, and UpdateAction clears it on arrival.
 */
using UnityEngine;

/// <summary>
/// #AI的動作階段
/// #在InitAction註冊
/// #在AutoDecision決定行動
/// #在UpdateAction進行行動
/// #在Damageable會受到傷害時執行SpecificActions
/// </summary>
public class AISans : AI
{
    [Header("AISans")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] BossMP bossMP;
    [SerializeField] GunnerSummon gunnerSummonPlatform;
    [SerializeField] GunnerSummon gunnerSummonGB;
    [SerializeField] GunnerSummon gunnerSummonGB1;
    [SerializeField] Animator tilemap;
    [SerializeField] GunnerVelocity gunnerSpearMoveAttack;
    [SerializeField] GunnerVelocity gunnerSpearJumpAttack;
    [SerializeField] GunnerVelocity[] gunnerSpearJumpJump;
    [SerializeField] GameObject[] warningSpear;
    [SerializeField] GunnerVelocity gunnerSpearSpell1;
    [SerializeField] SpriteRenderer idleSpriteRenderer;
    [SerializeField] SpriteRenderer missSpriteRenderer;
    [SerializeField] Sprite[] missSprites;

    /// <summary>
    /// Index 0 is the right-hand start, and that platform moves by -40. Index 1 is the left-hand
    /// start, and that platform moves by +40 (see AnimFirePlatform).
    /// </summary>
    private Vector2[] attackPlatformV2 = new Vector2[]
    {
            new(27, 5),
            new(-2, 7.5f)
    };
    /// <summary>
    /// The left flag selects the entry: index 0 when left is true, index 1 otherwise.
    /// </summary>
    private readonly Vector2[] attackGBV2 = new Vector2[]
    {
            new(-1, 15),
            new(26, 15)
    };
    private readonly Vector2[] moveAttackV2 = new Vector2[]
    {
            new(-1, 0),
            new(26, 0)
    };
    private readonly Vector2[] jumpAttackV2 = new Vector2[]
    {
            new(-25, 3),
            new(-3, 5)
    };
    private readonly Vector2[] jumpJumpV2 = new Vector2[]
    {
            new(-1, 0),
            new(26, 0)
    };
    private Vector2[] SpearSpell1GBV2 = new Vector2[]
    {
            new(12.5f, 15),
            new(26, 15)
    };

    /// <summary>
    /// True from the start of a dodge until UpdateAction reaches the dodge point, so further hits
    /// in that time do not start another dodge.
    /// </summary>
    bool moving;
    /// <summary>
    /// While true, a dodge hides the idle sprite and shows a random miss sprite until the dodge
    /// ends.
    /// </summary>
    bool missAnim;
    GameObject platform;
    /// <summary>
    /// Flips after each platform attack, so the GB alternates sides.
    /// </summary>
    bool left;
    GameObject spellgb1;

    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    #region 1.決策區    
    /// <summary>
    /// 決策前檢查，DecAction = false代表在做動作
    /// </summary>
    public override void AutoDecision()
    {
        if (! DecAction) return;

        // The cycle starts at -1 with Spell1 (5). After 5, the final else gives 1, then 2, 3, 4
        // and 0, and 0 leads back to 1. The order is therefore Spell1 once, then move attack, jump
        // attack, jump jump, spell and attack on repeat.
        if (actionSelect == -1) actionSelect = 5;
        else if (actionSelect == 1) actionSelect = 2;
        else if (actionSelect == 2) actionSelect = 3;
        else if (actionSelect == 3) actionSelect = 4;
        else if (actionSelect == 4) actionSelect = 0;
        else actionSelect = 1;

        if (actionSelect == 0)
        {
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            PlayJumpAttack();
        }
        else if (actionSelect == 3)
        {
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            PlaySpell();
        }
        else if (actionSelect == 5)
        {
            PlaySpell1();
        }
    }
    #endregion

    #region 2.強制行動區    
    /// <summary>
    /// 強制行動區，當所有強制行動進行完後執行完成強制行動
    /// </summary>
    public override void UpdateAction()
    {
        switch (currentAction)
        {
            case Action.move:
                // On reaching the dodge point, the idle sprite is made opaque again and the miss
                // sprite reset to index 0, which releases moving for the next dodge.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    if (missAnim)
                    {
                        idleSpriteRenderer.color = new Color32(255, 255, 255, 255);
                        missSpriteRenderer.sprite = missSprites[0];
                    }
                    currentAction = Action.none;
                    moving = false;
                }
                break;
        }
    }
    #endregion

    #region 3.被攻擊行動區
    /// <summary>
    /// 比HP直接扣血更早進行的動作
    /// </summary>
    /// <param name="attackerV2"></param>
    /// <param name="damage"></param>
    /// <returns></returns>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // Returns false when the boss is already down or the hit is spent on MP, and true to let
        // the hit through.
        if (CurrentHP <= 0) return false;
        // The phase change happens only once: currentState goes from 0 to 1, and the idle
        // animator's "state" float is set to match.
        if (currentState == 0 && HpLessThan(0.35f))
        {
            currentState = 1;
            idleSpriteRenderer.gameObject.GetComponent<Animator>().SetFloat("state", 1);
        }

        // MP absorbs hits only while the boss is free to decide and MP is above zero. A hit larger
        // than the MP left is still absorbed whole.
        if (DecAction && bossMP.GetCurrentMP() > 0)
        {
            bossMP.UpdataMP(-1 * damage);
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, -1);

            if (! moving)
            {
                moving = true;
                {
                    if (missAnim)
                    {
                        idleSpriteRenderer.color = new Color32(255, 255, 255, 0);
                        // Random.Range with ints excludes the upper bound, so this picks index 1,
                        // 2 or 3; index 0 is the sprite restored at the end of the dodge.
                        missSpriteRenderer.sprite = missSprites[Random.Range(1, 4)];
                    }

                    // When the target is more than 5 units away in x, the dodge uses an offset of
                    // 2 or 3 relative to the target. When it is closer, the boss moves by itself:
                    // +2 or +3 if it stands right of x 12.5, else -4 or -3.
                    if (DistanceAbsX(AlertTarget.transform.position) > 5)
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, Random.Range(2, 4), Target.self, 0, 0, Action.move);
                    }
                    else
                    {
                        if (transform.position.x > 12.5f)
                        {
                            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, Random.Range(2, 4), Target.self, 0, 0, Action.move);
                        }
                        else
                        {
                            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, Random.Range(-4, -2), Target.self, 0, 0, Action.move);
                        }
                    }
                }
            }

            return false;
        }
        return true;
    }
    #endregion

    #region 4.被攻擊行動區        
    #endregion

    #region 5.攻擊行動區          
    private void AnimIntroMap()
    {
        tilemap.Play("On");
    }

    private void AnimIntroBgm()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("MEGALOVANIA");
    }

    private void AnimSpell1Sprite()
    {
        // Points the base spriteRenderer at the idle renderer, and turns on the miss sprites for
        // later dodges.
        spriteRenderer = idleSpriteRenderer;
        missAnim = true;
    }

    private void AnimMissAnimOn()
    {
        missAnim = true;
    }

    private void AnimMissAnimOff()
    {
        missAnim = false;
    }

    private void AnimFirePlatform()
    {
        // The same emitter is moved and fired twice, once per side, before the GB is placed.
        gunnerSummonPlatform.transform.position = attackPlatformV2[0];
        platform = gunnerSummonPlatform.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansPlatform>().MoveTo(8, 2, -40);

        gunnerSummonPlatform.transform.position = attackPlatformV2[1];
        platform = gunnerSummonPlatform.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansPlatform>().MoveTo(8, 2, 40);

        // The left flag chooses the GB's start point and also which side's target heights
        // AISansGb.MoveTo picks from.
        gunnerSummonGB.transform.position = attackGBV2[left ? 0 : 1];
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], gunnerSummonGB.transform.position);
        platform = gunnerSummonGB.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansGb>().MoveTo(left);

        left = !left;
    }

    private void AnimMoveAttackFire()
    {
        gunnerSpearMoveAttack.transform.position = moveAttackV2[0];
        gunnerSpearMoveAttack.Fire(true);

        gunnerSpearMoveAttack.transform.position = moveAttackV2[1];
        gunnerSpearMoveAttack.Fire(false);
    }

    private void AnimJumpAttackFire()
    {
        gunnerSpearJumpAttack.transform.position = jumpAttackV2[0];
        gunnerSpearJumpAttack.Fire(true);

    }

    private void AnimJumpAttackPlatform()
    {
        gunnerSummonPlatform.transform.position = jumpAttackV2[1];
        platform = gunnerSummonPlatform.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansPlatform>().MoveTo(12, 4, 40);
    }

    private void AnimJumpJump()
    {
        gunnerSpearJumpJump[0].transform.position = jumpJumpV2[0];
        gunnerSpearJumpJump[0].Fire(true);
        gunnerSpearJumpJump[1].transform.position = jumpJumpV2[1];
        gunnerSpearJumpJump[1].Fire(false);
    }

    private void AnimPullBottom()
    {
        PlayPullSe();
        // The four pulls move the player to a fixed line: y 4 or y 12.5 keeping the player's x, or
        // x 1 or x 24 keeping the player's y.
        PlayerPull(1, new Vector2(AlertTarget.transform.position.x, 4), 50);
    }
    private void AnimPullTop()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(AlertTarget.transform.position.x, 12.5f), 50);
    }

    private void AnimPullLeft()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(1, AlertTarget.transform.position.y), 50);
    }

    private void AnimPullRight()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(24, AlertTarget.transform.position.y), 50);
    }

    private void PlayPullSe()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }

    private void AnimWarningLeft()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
        warningSpear[0].transform.position = new Vector2(1, 8);
        warningSpear[0].SetActive(true);
    }

    private void AnimWarningBottom()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
        // The bottom warning spear follows the player's x at a fixed height of 3.5.
        warningSpear[1].transform.position = new Vector2(AlertTarget.transform.position.x, 3.5f);
        warningSpear[1].SetActive(true);
    }

    private void AnimSpell1Fire()
    {
        PlayPullSe();
        gunnerSpearSpell1.transform.position = new Vector2(10, 15);
        gunnerSpearSpell1.Fire(true);
    }

    private void AnimSpell1GB()
    {
        // Seven GBs start from the same point and head to y 11. Each gets a random x within its
        // own 2-unit band, and the bands are spaced 3.5 apart from 1.5 to 24.5, so the spread
        // covers the width without overlap.
        gunnerSummonGB1.transform.position = SpearSpell1GBV2[0];
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], gunnerSummonGB1.transform.position);

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(1.5f, 3.5f), 11));

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(5f, 7f), 11));

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(8.5f, 10.5f), 11));

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(12f, 14f), 11));

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(15.5f, 17.5f), 11));

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(19f, 21f), 11));

        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(22.5f, 24.5f), 11));
    }
    #endregion

    #region 8.出場/勝利/死亡台詞
    /// <summary>
    /// 出場
    /// </summary>
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        PlayIntro();
        Singleton<DialogueBox>.Instance.StartDialogue(240);
    }

    /// <summary>
    /// 勝利
    /// </summary>
    private void Victory()
    {
        currentAction = Action.none;
        PlayVictory();
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        // Stops MP regeneration once the boss has died.
        bossMP.SetRegening(false);
    }
    #endregion
}
