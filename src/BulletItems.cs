/*
 * Moves a dropped item bullet as a small state machine on its Rigidbody2D. SetVelocity launches it
 * at a random speed along an angle. While falling (state 0), Update adds ay to the vertical
 * velocity each frame and bounces when a short downward ray hits Platforms. While rising (state
 * 1), it takes 0.5 off the vertical speed each frame. With jumpOnce, the second landing stops it
 * for good (state -1). TheWorld and TheWorldExit freeze and then restore the velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BulletItems : Bullet
{
    float speed;
    public float ay;

    [SerializeField] bool jumpOnce;
    bool jumped;

    int state;
    float vy;
    RaycastHit2D raycastHit2D;
    Vector2 initVelocity;

    void OnEnable()
    {
        state = 0;
        if (jumpOnce) jumped = false;
    }

    public override void Update()
    {
        // While frozen, no state or wall check runs.
        if (theWorld) return;

        if (state == 0)
        {
            // ay is added once per frame, not scaled by time, and the result is clamped to the
            // range -15 to 15.
            body2d.velocity = new Vector2(body2d.velocity.x, Mathf.Clamp(body2d.velocity.y + ay, -15f, 15f));
            raycastHit2D = Physics2D.Raycast(transform.position, -Vector2.up, 0.5f, 1 << LayerMask.NameToLayer("Platforms"));
            Debug.DrawRay(transform.position, -Vector2.up * 0.5f , Color.blue);
            if (raycastHit2D.collider != null)
            {
                if (jumpOnce)
                {
                    if (!jumped)
                    {
                        jumped = true;
                        // With jumpOnce, the first landing bounces at 5 upward; the next landing
                        // zeroes velocity, and state -1 skips both vertical branches from then on,
                        // though the wall check below still runs.
                        body2d.velocity = new Vector2(body2d.velocity.x, 5f);
                        state = 1;
                    }
                    else
                    {
                        body2d.velocity = Vector2.zero;
                        state = -1;
                    }   
                }
                else
                {
                    // Without jumpOnce, every landing bounces at 10 upward.
                    body2d.velocity = new Vector2(body2d.velocity.x, 10f);
                    state = 1;
                }   
            }
        }
        else if(state == 1)//上升
        {
            // Each frame removes 0.5, so a bounce of 10 reaches zero within 20 frames and falling
            // resumes.
            vy = body2d.velocity.y - 0.5f;
            body2d.velocity = new Vector2(body2d.velocity.x, vy);
            if(vy <= 0f)
            {
                state = 0;
            }
        }

        // Only the left side is checked, so the item bounces to the right only when it hits a wall
        // to its left.
        raycastHit2D = Physics2D.Raycast(transform.position, Vector2.left, 0.5f, 1 << LayerMask.NameToLayer("Platforms"));//射线撞墙反弹
        Debug.DrawRay(transform.position, Vector2.left * 0.5f, Color.blue);
        if (raycastHit2D.collider != null)
        {
            body2d.velocity = new Vector2(Mathf.Abs(body2d.velocity.x), body2d.velocity.y);
        }
    }

    public void SetVelocity(int angle)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, this.transform.position);
        // angle is in degrees and is turned into radians, so 90 launches straight up. Random.Range
        // with ints returns 10 to 14, so speed is always a whole number.
        float elevationAngle = (Mathf.PI) * (angle / 180f);
        speed = Random.Range(10, 15);

        float x = Mathf.Cos(elevationAngle) * speed;
        float y = Mathf.Sin(elevationAngle) * speed;

        body2d.velocity = new Vector2(x, y);
    }

    public override void TheWorld()
    {
        // Keeps the velocity from before the freeze, so a second freeze does not overwrite it with
        // zero.
        if(!theWorld) initVelocity = body2d.velocity;
        base.TheWorld();
        body2d.velocity = Vector2.zero;

    }
    public override void TheWorldExit()
    {
        base.TheWorldExit();
        body2d.velocity = initVelocity;
    }
}
