using UnityEngine;

/// <summary>
/// Base of the game's projectiles. Unit's time stop calls TheWorld and TheWorldExit on every object
/// tagged "Bullet"; here they only raise and lower theWorld. The subclasses freeze their own
/// motion: BulletVelocity and BulletItems keep the body's velocity and give it back, ClackerVolley
/// stops moving while theWorld is set.
/// </summary>
public class Bullet : MonoBehaviour
{
    [Header("Bullet")]
    [SerializeField] protected AudioClip bulletAudio;   // 发射音效
    protected Rigidbody2D body2d;
    protected bool theWorld;                            // 时停中

    protected virtual void Awake()
    {
        body2d = GetComponent<Rigidbody2D>();
    }

    public virtual void Update()
    {
    }

    public virtual void TheWorld()
    {
        theWorld = true;
    }

    public virtual void TheWorldExit()
    {
        theWorld = false;
    }
}
