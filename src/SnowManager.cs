/*
 * Keeps seven gunners firing on independent timers. When a timer runs out, it is reset to the
 * matching attackSpeed entry and that gunner fires once from a random x between −5 and 29 at y 15.
 * Its shootAngle is 270 plus −15 to 14. Nothing fires or counts down while theWorld is set.
 */
using UnityEngine;

public class SnowManager : Environment
{
    public GunnerVelocity[] gunnerVelocities;
    public float[] attackSpeed;
    private readonly float[] attackTimer = new float[7];

    private Vector2 firePosition = new Vector2(0, 15);

    private void Update()
    {
        if (theWorld) return;

        // Timers start at 0, so all seven gunners fire on the first active frame. gunnerVelocities
        // and attackSpeed each need seven entries.
        for (int i = 0; i < 7; i++)
        {
            if (attackTimer[i] > 0)
            {
                attackTimer[i] -= Time.deltaTime;
            }
            else
            {
                attackTimer[i] = attackSpeed[i];
                Fire(i);
            }
        }
    }
    private void Fire(int i)
    {
        // The integer Random.Range excludes its upper bound, giving x from −5 to 29.
        firePosition.x = Random.Range(-5,30);
        gunnerVelocities[i].transform.position = firePosition;
        gunnerVelocities[i].shootAngle = 270 + Random.Range(-15,15);
        gunnerVelocities[i].Fire(true);
    }
}
