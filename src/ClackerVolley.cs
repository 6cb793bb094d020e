/*
 * A boomerang-style projectile for Joestar's move attack. StartMove records the owner and a target
 * point and starts the outbound leg. Update moves the projectile to that point, then sends it back
 * toward the owner at double speed. Within one unit of the owner it tells the owner it has
 * returned and deactivates, so the same instance can be thrown again.
 */
using UnityEngine;

public class ClackerVolley : Bullet
{
    [Header("ClackerVolley")]
    [SerializeField]
    private GunnerPosition gunnerPosition;
    [SerializeField]
    private Damager        damager;
    [SerializeField]
    private int[]          dmg;

    [SerializeField]
    private float           moveSpeed       =  22;

    private Joestar         playerJos;
    private Vector2         targetV2;
    
    /// <summary>
    /// Stays -1 until StartMove runs, so Update moves nothing before the first throw.
    /// </summary>
    private int             step            =  -1;    // 0 : go ; 1 : back

    public override void Update()
    {
        base.Update();
        
        // The projectile is removed once its owner has no HP left, whatever leg it is on.
        if (playerJos.CurrentHP <= 0)
        {
            Destroy(gameObject);
        }

        if (theWorld) return;

        if (step == 0) // go
        {
            transform.position = Vector2.MoveTowards(transform.position, targetV2, Time.deltaTime * moveSpeed);

            // Turning needs exact arrival; MoveTowards does land on targetV2 once the remaining
            // distance is within one frame's step.
            if (Vector2.Distance(targetV2, transform.position) == 0)
            {
                step = 1;
                // Clearing the ignore list here lets enemies already hit on the way out be hit
                // again on the way back. The return uses dmg[1], so dmg needs at least two
                // entries.
                damager.ClearIgnoreList();
                damager.damage = dmg[1];
            }
        }
        else if (step == 1) // back
        {
            transform.position = Vector2.MoveTowards(transform.position, playerJos.transform.position, Time.deltaTime * moveSpeed * 2);

            if (Vector2.Distance(playerJos.transform.position, transform.position) < 1)
            {
                playerJos.ClackerVolleyBack();
                // The outbound damage is restored before deactivating, ready for the next throw.
                damager.damage = dmg[0];

                gameObject.SetActive(false);
            }
        }
        
    }

    public void StartMove(Joestar pc, Vector2 v2)
    {
        // 音效
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);

        playerJos = pc;
        targetV2 = v2;
        step = 0;
    }

    private void AnimFire()
    {
        gunnerPosition.Fire(true, null);
    }
}
