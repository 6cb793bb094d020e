/*
 * Drops coins on kill through the CoinPooler, at this object's position and in the facing
 * direction given.
 */
using UnityEngine;

public class KillRewardsCoins : KillRewards
{
    [SerializeField] private int raycastAccurate = 1;
    [SerializeField] private int angleDistance;

    public override void Drop(bool isFacingRight)
    {
        // The fixed 100 and the two inspector values are passed unchanged to FireCoin.
        Singleton<CoinPooler>.Instance.FireCoin(this.transform.position, isFacingRight, 100, raycastAccurate, angleDistance);
    }
}
