/*
 * Acts as a one-use pickup: the first player contact plays a sound, spawns buffGo as a child of
 * the player and removes the switch.
 */
using UnityEngine;

public class AIMariahSwitch : MonoBehaviour
{
    [SerializeField]
    GameObject buffGo;
    [SerializeField]
    AudioClip se;

    bool alreadyTriggered;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") { return; }
        // Destroy takes effect at the end of the frame, so this flag stops a second contact in the
        // same frame from spawning another buff.
        if (alreadyTriggered) { return; }

        alreadyTriggered = true;

        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);

        GameObject buff = Instantiate(buffGo, collision.transform.position, Quaternion.identity);
        buff.transform.parent = collision.transform;

        Destroy(gameObject);
    }
}
