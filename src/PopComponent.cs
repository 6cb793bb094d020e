/*
 * Calls Fire(true) on its gunner at once and again each time the timer runs out. The wait
 * alternates between attackSpeed[1] and attackSpeed[0], and the countdown stops while theWorld is
 * set.
 */
using UnityEngine;

public class PopComponent : Environment
{
    public GunnerVelocity gunnerVelocity;
    public float[] attackSpeed;
    private float attackTimer;
    private int type;

    private void Update()
    {
        if (theWorld)
            return;

        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
        }
        else
        {
            if (type == 0)
                type = 1;
            else
                type = 0;

            attackTimer = attackSpeed[type];
            gunnerVelocity.Fire(true);
        }
    }
}
