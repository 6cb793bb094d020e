using UnityEngine;

/// <summary>
/// Area on top of a moving platform: whoever is inside (tag Player) is moved by the platform's
/// displacement each frame, so it rides along.
/// </summary>
public class AreaPlatformCatcher : MonoBehaviour
{
    private readonly Collider2D[] m_OverlapResults = new Collider2D[10];
    private ContactFilter2D m_ContactFilter;
    private BoxCollider2D box;
    private Vector2 lastPosition;

    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
        m_ContactFilter.useTriggers = true;
    }

    private void OnEnable()
    {
        // 对象池重新启用时从新位置算起
        lastPosition = transform.position;
    }

    public void SetSize(Vector2 size)
    {
        box.size = size;
    }

    /// <summary>
    /// After every Update has moved the platform.
    /// </summary>
    private void LateUpdate()
    {
        Vector2 delta = (Vector2)transform.position - lastPosition;
        lastPosition = transform.position;
        if (delta == Vector2.zero) return;

        Vector2 center = transform.position + transform.rotation * (Vector3)box.offset;
        Vector2 half = box.size * 0.5f;
        int hitCount = Physics2D.OverlapArea(center - half, center + half, m_ContactFilter, m_OverlapResults);
        for (int i = 0; i < hitCount; i++)
        {
            if (m_OverlapResults[i].gameObject.tag != "Player") continue;
            Transform t = m_OverlapResults[i].transform;
            t.position = (Vector2)t.position + delta;
        }
    }
}
