using UnityEngine;

/// <summary>
/// The projectile a Damager belongs to. Damager calls Death once it has touched something; the
/// projectile is turned off so its pool can hand it out again.
/// </summary>
public class BulletUnit : MonoBehaviour
{
    public void Death()
    {
        gameObject.SetActive(false);
    }
}
