/*
 * The first time the Player enters, starts the boss intro if a boss is assigned, puts the player
 * into its cutscene state and plays this object's Intro animation. That animation's events pass a
 * colour value on to TheWorldColorS.
 */
using UnityEngine;

public class TTCutscene : MonoBehaviour
{
    [SerializeField]
    private AI boss;
    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;

        alreadyTriggered = true;
        if (boss != null)
            boss.BossIntro();
        // The entering object must carry a PlayerControl component.
        collision.gameObject.GetComponent<PlayerControl>().Cutscene();
        GetComponent<Animator>().SetTrigger("Intro");
    }

    //Animation Event
    private void SetColor(float f)
    {
        Singleton<TheWorldColorS>.Instance.SetColor(f);
    }
}
