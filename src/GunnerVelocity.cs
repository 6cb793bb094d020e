/*
 * Fires a fan of pooled bullets from shootPoint. The centre angle is either a fixed angle mirrored
 * by facing or the angle toward a target. Fire takes one object from the pool per ray, places it,
 * and hands it to the virtual SetBullet through the shared go field. Subclasses override SetBullet
 * to set up other bullet types.
 */
using System;
using UnityEngine;

public class GunnerVelocity : MonoBehaviour
{
    public enum ShootAngleType { ShootAngle, Target }

    [Header("GunnerVelocity")]
    public SimpleObjectPooler objectPooler;
    public Transform shootPoint;
    public ShootAngleType shootAngleType;
    public int shootAngle;
    public int angleDistance;
    public int raycastAccurate = 1;
    int initSA; // 往下方射線的角度
    protected GameObject go;

    public void Fire(bool isFacingRight, Transform Target = null)
    {
        int sa = GetShootAngle(shootAngle, shootAngleType, isFacingRight, Target);
        // The fan starts below the centre angle. Example: 3 rays, spacing 10, centre 30 gives 20,
        // 30, 40. Integer division makes 4 rays give (3/2)*10 = 10, so the angles are 20, 30, 40,
        // 50.
        initSA = sa - ((raycastAccurate-1) / 2 * angleDistance);

        for (int i = 0; i < raycastAccurate; i++) {
            var bulletAngle = initSA + i * angleDistance;
            go = objectPooler.GetPooledGameObject();
            // go holds the object just taken from the pool, which is what SetBullet acts on.
            go.transform.position = shootPoint.position;
            SetBullet(bulletAngle, isFacingRight);
        }
    }

    protected virtual void SetBullet(int sa, bool isFacingRight)
    {
        go.SetActive(true);
        go.GetComponent<BulletVelocity>().SetVelocity(sa, isFacingRight);
    }

    int GetShootAngle(int shootAngle, ShootAngleType type, bool isFacingRight, Transform Target)
    {
        int angle = 0;
        switch (type) {
            case ShootAngleType.ShootAngle:
                // Facing left mirrors the angle about the vertical, e.g. 30 becomes 150.
                angle = isFacingRight ? shootAngle : 180 - shootAngle;
                break;
            case ShootAngleType.Target:
                // Target must be non-null in this mode. Atan2 gives -180 to 180 degrees, measured
                // from this object rather than from shootPoint, and the int cast drops the
                // fraction toward zero.
                angle = (int)(Math.Atan2(Target.position.y - gameObject.transform.position.y, Target.position.x - gameObject.transform.position.x) * 180 / Math.PI);
                break;
        }
        return angle;
    }
}
