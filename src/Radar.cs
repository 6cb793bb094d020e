using UnityEngine;

/// <summary>
/// 六维雷达图 of the loading panel. Corner k (0 destructive power, 1 speed, 2 range, 3 persistence,
/// 4 precision, 5 developmental potential) sits on the axis at 90° - k * 60° (the first at the top,
/// then clockwise), at value / 6 of maxRadius from the centre.
/// </summary>
public class Radar : MonoBehaviour
{
    [SerializeField] private RectTransform[] points;
    [SerializeField] private float maxRadius = 100;

    /// <summary>
    /// Values run 1 to 6.
    /// </summary>
    public void SetRadar(int destructivePower, int speed, int range, int persistence, int precision, int developmentalPotential)
    {
        int[] values = { destructivePower, speed, range, persistence, precision, developmentalPotential };
        for (int k = 0; k < 6; k++)
        {
            float angle = Mathf.PI * ((90 - k * 60) / 180f);
            float radius = values[k] / 6f * maxRadius;
            points[k].anchoredPosition = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
        }
    }
}
