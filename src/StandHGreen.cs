/*
 * The stand that does Kakyoin's shooting, driven by animation events. Every shot goes through
 * hgFire. That method may replace the shot with the alternate gunner, and otherwise places and
 * angles the shared gunner 0. AnimSpell1 starts a 1.5-second burst of angled shots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StandHGreen : PlayerStand
{
    [SerializeField]
    private Kakyoin             kakyoin;
    [SerializeField]
    private GunnerVelocity[]    gunnerVelocity;

    [SerializeField]
    private Transform[]         AttackTransform;
    
    private readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);

    private bool    bulletM;
    private bool    bullet1;

    public void BulletMEnable()
    {
        bulletM = true;
    }

    public void Bullet1Enable()
    {
        bullet1 = true;
    }

    public void AnimAttack(int i)
    {
        // Index 0 fires from attack point 0 and index 1 from point 1. Index 2 fires only after
        // Bullet1Enable.
        if (i == 0)
        {
            hgFire(0);
        }
        else if (i == 1)
        {
            hgFire(1);
        }
        else if (i == 2)
        {
            if (bullet1)
            {
                hgFire(0);
            }
        }
    }

    private void AnimSpell1()
    {
        gunnerVelocity[0].transform.position = AttackTransform[0].position;

        // Two shots every 0.1 s for 1.5 s, about 30 shots.
        StartCoroutine(FlickerSpriteRenderer(1.5f));
    }

    public IEnumerator FlickerSpriteRenderer(float dur)
    {
        // record current time
        float flickerStop = Time.time + dur;

        // keep going until the timer is over
        while (Time.time < flickerStop)
        {
            hgFire(2);
            yield return waitForDelayFill;
            hgFire(2);
            yield return waitForDelayFill;
        }

        // when the time is up, make sure to set it back to 0.
        gunnerVelocity[0].shootAngle = 0;
    }

    private void hgFire(int type)
    {
        // When the alternate bullet is unlocked, 20% of shots use gunner 1 in place of the
        // requested type.
        if (Random.value < 0.2f)
        {
            if (bulletM)
            {
                gunnerVelocity[1].Fire(kakyoin.isFacingRight, null);
                return;
            }
        }

        if (type == 0)
        {
            gunnerVelocity[0].transform.position = AttackTransform[0].position;

            gunnerVelocity[0].Fire(kakyoin.isFacingRight, null);
        }
        else if (type == 1)
        {
            gunnerVelocity[0].transform.position = AttackTransform[1].position;

            gunnerVelocity[0].Fire(kakyoin.isFacingRight, null);
        }
        else if (type == 2)
        {
            // The integer overload gives an angle from -5 to 4.
            gunnerVelocity[0].shootAngle = Random.Range(-5, 5);

            gunnerVelocity[0].Fire(kakyoin.isFacingRight, null);
        }
    }
}
