/*
 * On the first Player entry, asks LevelManager to set up tilemap ID at an offset v2 from this
 * object's grandparent.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class SetupTilemap : MonoBehaviour
{
    [Header("TTSetupTilemap")]
    [SerializeField]
    private int ID;
    [SerializeField]
    private Vector2 v2;
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        // Example: a grandparent at (20, 0) and a v2 of (5, 2) give (25, 2). The object must have
        // both a parent and a grandparent.
        GameObject parentGO = gameObject.transform.parent.parent.gameObject;
        Vector2 spawnV2 = new Vector2(v2.x + parentGO.transform.position.x, v2.y + parentGO.transform.position.y);
        Singleton<LevelManager>.Instance.SetupTilemap(ID, spawnV2);
    }
}
