/*
 * Launches the player with a set boost when its tag enters this trigger and plays the animation.
 */
using UnityEngine;

public class Jumper : MonoBehaviour
{
    public float JumpPlatformBoost;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GetComponent<Animator>().SetTrigger("Jumper");
            // The object tagged "Player" needs a PlayerControl component.
            collision.GetComponent<PlayerControl>().Jumper(JumpPlatformBoost);
        }
    }
}
