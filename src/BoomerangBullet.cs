/*
 * A thrown boomerang that flies to a fixed point, then homes back to its thrower and hands the
 * throw back on arrival.
 */
using UnityEngine;

public class BoomerangBullet : Bullet
{
    [Header("BoomerangBullet")]

    [SerializeField]
    Damager damager;

    BoomerangPlayer boomerangPlayer;

    Vector2 targetV2;

    float[] moveSpeed = new float[2] { 22, 33 };

    /// <summary>
    /// -1 keeps Update idle until StartMove sets it to 0; 1 is the return leg.
    /// </summary>
    int step = -1;

    public override void Update()
    {
        if (boomerangPlayer.CurrentHP <= 0)
            Destroy(gameObject);

        if (step == 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, targetV2, Time.deltaTime * moveSpeed[0]);

            // MoveTowards lands exactly on the target, so a distance of 0 is reached; clearing the
            // ignore list lets the damager hit the same targets again on the way back.
            if (Vector2.Distance(targetV2, transform.position) == 0)
            {
                step = 1;
                damager.ClearIgnoreList();
            }

        }
        else if (step == 1)
        {
            transform.position = Vector2.MoveTowards(transform.position, boomerangPlayer.transform.position, Time.deltaTime * moveSpeed[1]);
            // Within 1 unit of the thrower it restores the thrower's attack and disables itself
            // for reuse.
            if (Vector2.Distance(boomerangPlayer.transform.position, transform.position) < 1)
            {
                boomerangPlayer.ClackerVolleyBack();
                gameObject.SetActive(false);
            }
                
        }
    }

    public void StartMove(BoomerangPlayer pc,Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);
        boomerangPlayer = pc;
        targetV2 = v2;
        step = 0;
    }
}
