/*
 * The stand used by Avdol. Its animation events fire its spell gunners and summon a FireCandle.
 * Public setters called from Avdol's Upgrade swap to the second attack object, add an attack buff,
 * and turn on buffed candles and buffed spell bullets.
 */
using UnityEngine;

public class StandMRed : PlayerStand
{
    [SerializeField]
    private GunnerVelocity gunnerSpell1;
    [SerializeField]
    private GameObject[] damagerAttack;
    [SerializeField]
    private Buff attackBuff;
    [SerializeField]
    private GunnerSummon gunnerSummon;
    [SerializeField]
    private GunnerPosition gunnerFireCandleArtistic;
    private GameObject fireCandle;
    private bool addBuff;
    //skill
    [SerializeField]
    private FireAnkh gunnerSpell;
    private bool upgradeSpellBuff;

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimSpellShoot1()
    {
        gunnerSpell1.Fire(IsFacingRight);
    }

    /// <summary>
    /// Call by object
    /// </summary>
    public void LongEnable()
    {
        // Swaps the active attack object from element 0 to element 1.
        damagerAttack[0].SetActive(false);
        damagerAttack[1].SetActive(true);
    }

    /// <summary>
    /// Call by object.
    /// </summary>
    public void AttackBuffEnable()
    {
        // Both attack objects get the buff, so it holds whether LongEnable runs before or after
        // this.
        damagerAttack[0].GetComponent<Damager>().buff = attackBuff;
        damagerAttack[1].GetComponent<Damager>().buff = attackBuff;
    }

    public void AddBuffEnable()
    {
        addBuff = true;
    }

    /// <summary>
    /// Animation Event
    /// </summary>
    private void AnimJumpJump()
    {
        fireCandle = gunnerSummon.FireGO();
        // Init gives the candle this stand, the facing and the add-buff flag before the candle is
        // activated.
        fireCandle.GetComponent<FireCandle>().Init(this, IsFacingRight, addBuff);
        fireCandle.SetActive(true);
    }

    public void FireCandleArtistic(Vector2 p)
    {
        // The one effect gunner is moved to the candle's position on each call and then fired.
        gunnerFireCandleArtistic.transform.position = p;
        gunnerFireCandleArtistic.Fire(true);
    }

    public void SetUpgradeSpellBuff(bool b)
    {
        upgradeSpellBuff = b;
    }

    private void AnimSpellShoot()
    {
        // The flag is pushed to FireAnkh before each shot, where it decides whether the bullet's
        // Damager keeps its Buff.
        gunnerSpell.SetBuff(upgradeSpellBuff);
        gunnerSpell.Fire(IsFacingRight);
    }
}
