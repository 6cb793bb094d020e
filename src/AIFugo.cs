/*
 * Runs one boss on top of the AI base class. Upgrade scales its health and the damage of each
 * hitbox from the difficulty multipliers. AutoDecision picks the next attack whenever DecAction
 * allows, and the private Anim methods carry out the effects: they clear hit lists, drop fog and
 * summon a canvas. Victory is subscribed to LevelManager.onLose only while the object is enabled,
 * and Deathrattle raises onVictory.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// #AI的動作階段
/// #在InitAction註冊
/// #在AutoDecision決定行動
/// #在UpdateAction進行行動
/// #在Damageable會受到傷害時執行SpecificActions
/// </summary>
public class AIFugo : AI
{
    [Header("AIFugo")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private Damager attackDamager;
    [SerializeField] private BuffHaze attackHaze;
    [SerializeField] private DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] private BuffHaze moveAttackHaze;
    [SerializeField] private Damager jumpJumpDamager;
    [SerializeField] private ObjectPooler jumpJumpPooler;
    GameObject fogGo;
    int fogDmg;
    [SerializeField] private AudioClip summonSE;
    [SerializeField] private GameObject summonCanvas;
    

    private void Start()
    {
        Iam3rdUnit();
        // The spell cooldown length of 15 seconds, held in one WaitForSeconds that can be reused.
        wfsSpellCD = new WaitForSeconds(15);
    }

    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    /// <summary>
    /// 設定難度倍率
    /// </summary>
    protected override void Upgrade()
    {
        // Health scales from a base of 1000, so a multiplier of 1.5 gives 1500.
        MaximumHP = (int)(TempData.GetBossHPMultiply() * 1000);
        // atk is a base of 10 scaled by the attack multiplier, and each hitbox takes a rounded
        // fraction of it. With a multiplier of 1, atk is 10: the attack deals 5, the move attack
        // and jump attack deal 15, and each haze and the fog deal 1.
        int atk = (int)(TempData.GetBossAtkMultiply() * 10);
        attackDamager.SetDmg(Mathf.RoundToInt(atk * 0.5f));
        attackHaze.SetDmg(Mathf.RoundToInt(atk * 0.1f));
        moveAttackDamager.InitKnockback(1, this, Mathf.RoundToInt(atk * 1.5f));
        moveAttackHaze.SetDmg(Mathf.RoundToInt(atk * 0.1f));
        jumpJumpDamager.SetDmg(Mathf.RoundToInt(atk * 1.5f));
        // Kept in a field because fog objects come from the pool only during the attack, and their
        // damage is set at that point.
        fogDmg = Mathf.RoundToInt(atk * 0.1f);
    }

    #region 1.決策區    
    /// <summary>
    /// 決策前檢查，DecAction = false代表在做動作
    /// </summary>
    public override void AutoDecision()
    {
        if (! DecAction) return;

        // The spell whenever its 15 s cooldown allows, else one of the others at random; 2 waits
        // for the next decision.
        if (spellEnable)
        {
            // The cooldown starts when the spell is picked, not when it finishes.
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else actionSelect = Random.Range(0, 4);

        //決策
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {

        }
        else if (actionSelect == 3)
        {
            // bossSE must hold at least four clips: index 0 is the intro, 1 victory, 2 death and 3
            // this jump.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            LookAtTarget(AlertTarget);
            PlayJumpJump();

        }
        else if (actionSelect == 4)
        {
            PlaySpell();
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
        }
    }
    #endregion

    #region 3.被攻擊行動區
    /// <summary>
    /// 根據HP判斷動畫
    /// </summary>
    protected override void GetDamageAnim()
    {
        if (charState == CharState.oraora) PlayDamageRandom();
    }
    #endregion

    #region 4.被攻擊行動區         
    #endregion

    #region 5.攻擊行動區          
    private void AnimClearIgnoreList()
    {
        attackDamager.ClearIgnoreList();
    }

    private void AnimJumpJumpFog()
    {
        // The pooled fog is placed at the pooler and given its damage before it is activated, so
        // it is already configured when it turns on.
        fogGo = jumpJumpPooler.GetPooledGameObject();
        fogGo.transform.position = jumpJumpPooler.transform.position;
        fogGo.GetComponent<BuffHaze>().SetDmg(fogDmg);
        fogGo.SetActive(true);
    }

    private void AnimSpell()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(summonSE, transform.position);
        // Each cast creates a new instance of the summon canvas.
        Instantiate(summonCanvas);
    }
    #endregion

    #region 8.出場/勝利/死亡台詞
    /// <summary>
    /// 出場
    /// </summary>
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(321);
        PlayIntro();
    }

    /// <summary>
    /// 勝利
    /// </summary>
    private void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(322);
        // Clearing currentAction stops any move still running in UpdateAction.
        currentAction = Action.none;
        PlayVictory();
        // Puts the boss back at its starting height and keeps its current x.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public override void Deathrattle()
    {
        // The null-conditional call means a win with no subscribers does nothing.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        KnockbackLookAtMe();
    }
    #endregion
}
