/*
 * On the first Player entry, spawns the buff prefab at the player's position and parents it to the
 * player so it moves with them.
 */
using UnityEngine;

public class TTPop : MonoBehaviour
{
    [SerializeField]
    private GameObject buff;
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;

        GameObject buffObject = Instantiate(buff, collision.gameObject.transform.position, Quaternion.identity);
        buffObject.transform.parent = collision.gameObject.transform;
    }
}
