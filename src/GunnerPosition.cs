using UnityEngine;

/// <summary>
/// Sibling of GunnerVelocity without speed: the pooled object appears active where this gunner
/// stands, so callers move the gunner first. Facing left turns it 180° around Y.
/// </summary>
public class GunnerPosition : MonoBehaviour
{
    [SerializeField] private SimpleObjectPooler objectPooler;
    private GameObject go;

    /// <summary>
    /// target is not used: the object does not aim.
    /// </summary>
    public void Fire(bool isFacingRight, Transform target = null)
    {
        go = objectPooler.GetPooledGameObject();
        go.transform.position = transform.position;
        go.transform.rotation = isFacingRight ? Quaternion.identity : Quaternion.Euler(0, 180, 0);
        go.SetActive(true);
    }
}
