/*
 * Sets the animator's off trigger the first time a Player-tagged object enters; AnimOn sets the on
 * trigger whenever it is called.
 */
using UnityEngine;

public class GoAhead : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        anim.SetTrigger("off");
    }

    public void AnimOn()
    {
        anim.SetTrigger("on");
    }
}
