/*
 * Gunner whose bullets get a damage value, set by SetDmg, before they are activated.
 */
using UnityEngine;

public class GunnerVelocityDmg : GunnerVelocity
{
    /// <summary>
    /// Stays 0 until SetDmg is called.
    /// </summary>
    private int dmg;

    public void SetDmg(int i)
    {
        dmg =  i;
    }

    protected override void SetBullet(int sa, bool isFacingRight)
    {
        go.GetComponent<Damager>().SetDmg(dmg);
        go.SetActive(true);
        go.GetComponent<BulletVelocity>().SetVelocity(sa, isFacingRight);
    }
}
