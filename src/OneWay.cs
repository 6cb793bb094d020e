/*
 * Sets the animator's Open trigger once, the first time an object tagged Player enters the
 * trigger.
 */
using UnityEngine;

public class OneWay : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        animator.SetTrigger("Open");
    }
}
