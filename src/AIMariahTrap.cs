/*
 * Plays the trap's Fire animation once per activation when the player touches it, and rearms only
 * when the object is enabled again.
 */
using UnityEngine;

public class AIMariahTrap : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    [SerializeField]
    AudioClip se;

    bool alreadyTriggered;

    void OnEnable()
    {
        alreadyTriggered = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") { return; }
        if (alreadyTriggered) { return; }

        alreadyTriggered = true;

        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);

        anim.SetTrigger("Fire");
    }
}
