using UnityEngine;

public class FireAnkh : GunnerVelocity
{
    private bool buff;

    public void SetBuff(bool b)
    {
        buff = b;
    }

    /// <summary>
    /// When buff is off, the pooled bullet's Damager loses its buff for as long as it is reused.
    /// </summary>
    protected override void SetBullet(int sa, bool isFacingRight)
    {
        if (!buff)
            go.GetComponent<Damager>().buff = null;
        go.SetActive(true);
        go.GetComponent<BulletVelocity>().SetVelocity(sa, isFacingRight);
    }
}
