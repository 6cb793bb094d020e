/*
 * Fires the coins at points once, the first time a Player-tagged collider enters this trigger.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CoinTrigger : MonoBehaviour
{
    [SerializeField] Transform[] points;//SetCoins
    bool alreadyTriggered;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (alreadyTriggered) return;

        if (collision.gameObject.tag != "Player") return;

        // This is set before spawning, so every later entry is ignored.
        alreadyTriggered = true;

        Singleton<CoinPooler>.Instance.SetCoins(points);

    }
}
