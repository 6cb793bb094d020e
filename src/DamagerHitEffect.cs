/*
 * Plays a hit effect where a collider was struck: it moves itself to that point and then fires its
 * GunnerPosition.
 */
using UnityEngine;

[RequireComponent(typeof(GunnerPosition))]
public class DamagerHitEffect : MonoBehaviour
{
    [SerializeField] private GunnerPosition gunnerDamagerHitEffect;
    public void Fire(Vector2 v2)
    {
        // The move comes before Fire, so the effect is spawned at the hit position rather than at
        // this object's previous one.
        this.transform.position = v2;
        gunnerDamagerHitEffect.Fire(true, null);
    }
}
