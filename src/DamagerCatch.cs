/*
 * Holds a flag that Damager sets to true when it applies effects to a surviving unit. Other code
 * reads it through GetCatch.
 */
using UnityEngine;

public class DamagerCatch : MonoBehaviour
{
    public bool damagerCatch;
    public void SetCatch(bool b)
    {
        damagerCatch = b;
    }
    public bool GetCatch()
    {
        return damagerCatch;
    }
}
