using UnityEngine;

/// <summary>
/// Bullet that flies at Speed along the angle it is given; time stop holds it still and gives the
/// velocity back afterwards.
/// </summary>
public class BulletVelocity : Bullet
{
    [Header("BulletVelocity")]
    [SerializeField] private float speed = 10;
    private Vector2 velocity;   // 时停前的速度

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    /// <summary>
    /// angleDeg is already absolute (GunnerVelocity mirrors it for facing left). The sprite points
    /// along the flight; facing left it is turned around Y instead of flipped upside down.
    /// </summary>
    public void SetVelocity(int angleDeg, bool isFacingRight)
    {
        if (bulletAudio != null)
            PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);

        // A pooled bullet put away during a time stop starts free.
        theWorld = false;

        float elevationAngle = Mathf.PI * (angleDeg / 180f);
        body2d.velocity = new Vector2(Mathf.Cos(elevationAngle), Mathf.Sin(elevationAngle)) * speed;
        transform.rotation = isFacingRight ? Quaternion.Euler(0, 0, angleDeg) : Quaternion.Euler(0, 180, 180 - angleDeg);
    }

    public override void TheWorld()
    {
        // Dio freezes every knife again at each throw: the velocity saved first is kept.
        if (!theWorld)
            velocity = body2d.velocity;
        base.TheWorld();
        body2d.velocity = Vector2.zero;
    }

    public override void TheWorldExit()
    {
        // Unit and Dio both release the knives; only the first call gives the velocity back.
        if (!theWorld)
            return;
        base.TheWorldExit();
        body2d.velocity = velocity;
    }
}
