using UnityEngine;

public class FireAnkh : GunnerVelocity
{
    private bool buff;

    public void SetBuff(bool b)
    {
        buff = b;
    }

    /// <summary>
    /// When buff is off, the pooled bullet's Damager has no buff; when on, it gets back the buff its
    /// bullet holds.
    /// </summary>
    protected override void SetBullet(int sa, bool isFacingRight)
    {
        go.GetComponent<Damager>().buff = buff ? go.GetComponent<Buff>() : null;
        go.SetActive(true);
        go.GetComponent<BulletVelocity>().SetVelocity(sa, isFacingRight);
    }
}
