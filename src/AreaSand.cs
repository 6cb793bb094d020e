using UnityEngine;

/// <summary>
/// Quicksand (流沙): a player inside its BoxCollider2D sinks slowly, its fall held to sinkSpeed.
/// While time is stopped (theWorld, set by Sand) the sand does nothing.
/// </summary>
public class AreaSand : MonoBehaviour
{
    public bool theWorld;

    [SerializeField]
    private float sinkSpeed = 1f;

    private readonly Collider2D[] m_OverlapResults = new Collider2D[10];
    private ContactFilter2D m_ContactFilter;
    private BoxCollider2D box;
    private Rigidbody2D body;

    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
        m_ContactFilter.useTriggers = true;
    }

    private void Update()
    {
        if (theWorld) return;

        Vector2 center = transform.position + transform.rotation * (Vector3)box.offset;
        Vector2 half = box.size * 0.5f;
        int hitCount = Physics2D.OverlapArea(center - half, center + half, m_ContactFilter, m_OverlapResults);
        for (int i = 0; i < hitCount; i++)
        {
            if (m_OverlapResults[i].gameObject.tag != "Player") continue;
            body = m_OverlapResults[i].GetComponent<Rigidbody2D>();
            // 只限制下落速度，跳起不受影响
            if (body != null && body.velocity.y < -sinkSpeed)
            {
                body.velocity = new Vector2(body.velocity.x, -sinkSpeed);
            }
        }
    }
}
