/*
 * Spawns coins through two gunners set in the inspector. SetCoins and SetCoin move the position
 * gunner to each point and fire once there. FireCoin first places the velocity gunner and sets its
 * angle and spread settings, then fires it.
 */
using UnityEngine;

public class CoinPooler : Singleton<CoinPooler>
{
    [SerializeField] GunnerPosition gunnerPosition;
    [SerializeField] GunnerVelocityItems gunnerVelocityItems;

    public void SetCoins(Transform[] points)
    {
        for(int i = 0; i < points.Length; i++)
        {
            // The same gunner is moved and fired for each point in turn, so one call fires
            // points.Length coins.
            gunnerPosition.transform.position = points[i].position;
            gunnerPosition.Fire(true, null);
        }
    }

    public void SetCoin(Transform point)
    {
        gunnerPosition.transform.position = point.position;
        gunnerPosition.Fire(true, null);
    }

    public void FireCoin(Vector2 v2, bool isFacingRight, int angle, int raycastAccurate, int angleDistance)
    {
        gunnerVelocityItems.transform.position = v2;
        gunnerVelocityItems.shootAngle = angle;
        gunnerVelocityItems.raycastAccurate = raycastAccurate;
        gunnerVelocityItems.angleDistance = angleDistance;
        gunnerVelocityItems.Fire(isFacingRight, null);
    }
}
