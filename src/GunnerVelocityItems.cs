/*
 * Gunner for item bullets, which take only the angle and not the facing.
 */
using UnityEngine;

public class GunnerVelocityItems : GunnerVelocity
{ 
    protected override void SetBullet(int sa, bool isFacingRight)
    {
        go.SetActive(true);
        go.GetComponent<BulletItems>().SetVelocity(sa);
    }
}
