/*
 * Plays a one-time boss intro shot sequence. The first time the player touches the trigger, the
 * animator's "Fire" trigger starts. AnimFire(i) then spawns bullet prefab i at the shoot point
 * with its own velocity setting. The spawned bullets are kept in a six-slot array so that
 * AnimDestroy can remove them all, together with this object. AnimFire must be called with indices
 * 0 to 5, and bulletVelocities needs six entries.
 */
using UnityEngine;

public class BossIntroArtistic : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private Transform shootPoint;
    [SerializeField] private GameObject[] bulletVelocities;

    /// <summary>
    /// Slot i holds the bullet spawned by AnimFire(i). Slots stay null until their bullet is
    /// spawned.
    /// </summary>
    GameObject[] bullets = new GameObject[6];
    private bool alreadyTriggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;
        // The flag is set before firing, so later player contacts never restart the sequence.
        alreadyTriggered = true;

        animator.SetTrigger("Fire");
    }

    void AnimFire(int i)
    {
        // Each case uses the same prefab index and slot as i, with its own first argument to
        // SetVelocity: 60, 50, 55, 50, 45 and 40. Any other i does nothing.
        switch (i)
        {
            case 0:
                {
                    bullets[0] = Instantiate(bulletVelocities[0], shootPoint.position, Quaternion.identity);
                    bullets[0].GetComponent<BulletVelocity>().SetVelocity(60, true);
                }
                break;
            case 1:
                {
                    bullets[1] = Instantiate(bulletVelocities[1], shootPoint.position, Quaternion.identity);
                    bullets[1].GetComponent<BulletVelocity>().SetVelocity(50, true);
                }
                break;
            case 2:
                {
                    bullets[2] = Instantiate(bulletVelocities[2], shootPoint.position, Quaternion.identity);
                    bullets[2].GetComponent<BulletVelocity>().SetVelocity(55, true);

                }
                break;
            case 3:
                {
                    bullets[3] = Instantiate(bulletVelocities[3], shootPoint.position, Quaternion.identity);
                    bullets[3].GetComponent<BulletVelocity>().SetVelocity(50, true);

                }
                break;
            case 4:
                {
                    bullets[4] = Instantiate(bulletVelocities[4], shootPoint.position, Quaternion.identity);
                    bullets[4].GetComponent<BulletVelocity>().SetVelocity(45, true);

                }
                break;
            case 5:
                {
                    bullets[5] = Instantiate(bulletVelocities[5], shootPoint.position, Quaternion.identity);
                    bullets[5].GetComponent<BulletVelocity>().SetVelocity(40, true);

                }
                break;
        }
    }

    void AnimDestroy()
    {
        // This always loops over all six slots, including any whose bullet was never spawned.
        for (int i = 0; i < 6; i++)
            Destroy(bullets[i]);
        Destroy(this.gameObject);
    }
}
