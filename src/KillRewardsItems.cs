/*
 * Drops one item on kill, picked at random from the configured GunnerVelocity launchers.
 */
using UnityEngine;

public class KillRewardsItems : KillRewards
{
    [SerializeField] private GunnerVelocity[] gunnerDrop;

    public override void Drop(bool isFacingRight)
    {
        // The integer Random.Range excludes its upper bound, so with three entries the index is 0,
        // 1 or 2, each equally likely. The array must not be empty.
        gunnerDrop[Random.Range(0, gunnerDrop.Length)].Fire(isFacingRight, null);
    }
}
