/*
 * Holds the float-number type that Damager passes to GetDamage. Without this component Damager
 * uses type 0.
 */
using UnityEngine;

public class DamagerFloatNumber : MonoBehaviour
{
    public int type;
}
