/*
 * Clears the trail when the object is disabled, so a pooled object reused elsewhere starts with no
 * trail.
 */
using UnityEngine;

public class TrailClear : MonoBehaviour
{
    [SerializeField] private TrailRenderer trailRenderer;

    void OnDisable()
    {
        trailRenderer.Clear();
    }
}
