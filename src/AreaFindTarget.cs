using UnityEngine;

/// <summary>
/// Spell range of a character: finds a living enemy inside its own BoxCollider2D box.
/// </summary>
public class AreaFindTarget : MonoBehaviour
{
    private readonly Collider2D[] m_OverlapResults = new Collider2D[32];
    private ContactFilter2D m_ContactFilter;
    private BoxCollider2D box;

    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
        m_ContactFilter.useTriggers = true;
    }

    /// <summary>
    /// The enemy (AI and Unit, HP above 0, not the player's own summon) nearest to this area, or null.
    /// </summary>
    public GameObject GetTarget()
    {
        // 范围跟着角色转向：offset 也随 rotation 镜像
        Vector2 center = transform.position + transform.rotation * (Vector3)box.offset;
        Vector2 half = box.size * 0.5f;
        int hitCount = Physics2D.OverlapArea(center - half, center + half, m_ContactFilter, m_OverlapResults);

        GameObject target = null;
        float minDis = float.MaxValue;
        for (int i = 0; i < hitCount; i++)
        {
            AI ai = m_OverlapResults[i].GetComponent<AI>();
            if (ai == null || ai is PlayerSummon) continue;
            if (ai.GetComponent<Unit>() == null || ai.CurrentHP <= 0) continue;

            float dis = Vector2.Distance(ai.transform.position, transform.position);
            if (dis < minDis)
            {
                minDis = dis;
                target = ai.gameObject;
            }
        }
        return target;
    }
}
