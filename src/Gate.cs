/*
 * The first time an object tagged Player enters, plays a sound and then a Close or Open animation
 * chosen by type; later entries are ignored. A type other than 0 or 1 plays only the sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gate : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private int type; //0 close   1 open
    [SerializeField]
    private AudioClip se;
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        if (type == 0)
            animator.SetTrigger("Close");
        if (type == 1)
            animator.SetTrigger("Open");

    }
}
