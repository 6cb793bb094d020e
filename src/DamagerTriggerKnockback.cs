/*
 * Damages a unit entered by the trigger and then knocks it back. With type 0 the knockback is
 * based on this object's x. With type 1 or 2 it is based on the attacker's facing, and only when
 * an attacker is set. Any other type deals damage only. InitKnockback sets the type, attacker and
 * damage together at runtime.
 */
using UnityEngine;

public class DamagerTriggerKnockback : DamagerTrigger
{
    [SerializeField] private int type;
    [SerializeField] private Unit attacker;

    protected override void Effect(Unit unit)
    {
        // Damage is dealt before knockback, with float-number type 0.
        unit.GetDamage(this.transform.position, damage, true, 0, 0, true);

        if (type == 0)
        {
            unit.BeKnockback(this.transform.position.x);
        } else if (type == 1 || type == 2)
        {
            if (attacker != null)
            {
                unit.BeKnockback(attacker.isFacingRight, type);
            }
        }
    }

    public void InitKnockback(int _type, Unit _attacker, int _damage)
    {
        type = _type;
        attacker = _attacker;
        damage = _damage;
    }
}
