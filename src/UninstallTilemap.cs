/*
 * Calls LevelManager's UninstallTilemap once, the first time an object tagged Player enters this
 * box trigger.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class UninstallTilemap : MonoBehaviour
{
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        Singleton<LevelManager>.Instance.UninstallTilemap();
    }
}
