/*
 * Deals damage through trigger entries instead of per-frame area checks. Each collider counts once
 * per enable. Only colliders on layer 9 that are not invulnerable and pass Damageable reach
 * Effect, which does nothing here; subclasses override it to act. While working is false, entries
 * are ignored and not recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamagerTrigger : MonoBehaviour
{
    private readonly int layer = 9;
    [SerializeField] private bool working = true;
    [SerializeField] protected int damage;
    [SerializeField] private List<Collider2D> _ignoredGameObjects;

    private Unit unit;

    private void OnEnable()
    {
        // Clearing on enable lets a re-enabled object hit the same colliders again.
        _ignoredGameObjects.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!working)
        {
            return;
        }
        // A collider that leaves and enters again is not hit a second time until the object is
        // re-enabled.
        if (_ignoredGameObjects.Contains(collision))
        {
            return;
        }
        // Recorded before the layer check, so colliders on other layers are stored here too.
        _ignoredGameObjects.Add(collision);
        if (collision.gameObject.layer == layer)
        {
            unit = collision.GetComponent<Unit>();
            // Damageable receives this object's position as the source of the hit.
            if (!unit.ReturnInvulnerable() && unit.Damageable(transform.position, damage))
            {
                Effect(unit);
            }
        }
    }

    protected virtual void Effect(Unit unit)
    {

    }


    public void WorkingFalse()
    {
        working = false;
    }
    public void WorkingTrue()
    {
        working = true;
    }
}
