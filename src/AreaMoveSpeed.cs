using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slow area (the web): enemies inside its BoxCollider2D move at mult times their speed, and get
/// their speed back when they leave or the area is turned off.
/// </summary>
public class AreaMoveSpeed : MonoBehaviour
{
    private readonly Collider2D[] m_OverlapResults = new Collider2D[32];
    private ContactFilter2D m_ContactFilter;
    private BoxCollider2D box;

    private float mult = 1;
    // 正在被减速的单位
    private readonly List<Unit> units = new List<Unit>();
    private readonly List<Unit> inside = new List<Unit>();

    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
        m_ContactFilter.useTriggers = true;
    }

    /// <summary>
    /// Called before the area is activated; mult must not be 0 (Unit.ReMoveSpeed divides by it).
    /// </summary>
    public void SetMult(float f)
    {
        mult = f;
    }

    private void Update()
    {
        Vector2 center = transform.position + transform.rotation * (Vector3)box.offset;
        Vector2 half = box.size * 0.5f;
        int hitCount = Physics2D.OverlapArea(center - half, center + half, m_ContactFilter, m_OverlapResults);

        inside.Clear();
        for (int i = 0; i < hitCount; i++)
        {
            AI ai = m_OverlapResults[i].GetComponent<AI>();
            if (ai == null || ai is PlayerSummon || inside.Contains(ai)) continue;
            inside.Add(ai);
        }

        // 离开的恢复速度
        for (int i = units.Count - 1; i >= 0; i--)
        {
            if (!inside.Contains(units[i]))
            {
                if (units[i] != null) units[i].ReMoveSpeed(mult);
                units.RemoveAt(i);
            }
        }
        // 进入的减速
        for (int i = 0; i < inside.Count; i++)
        {
            if (!units.Contains(inside[i]))
            {
                inside[i].SetMoveSpeed(mult);
                units.Add(inside[i]);
            }
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] != null) units[i].ReMoveSpeed(mult);
        }
        units.Clear();
    }
}
