using System.Collections;
using UnityEngine;

/// <summary>
/// Pooled support summon of Jolyne's air combo: appears beside the target on Jolyne's side,
/// facing it, hits with its damager and goes back to the pool after dur seconds.
/// </summary>
public class SptJot : MonoBehaviour
{
    [SerializeField]
    private Damager damager;
    [SerializeField]
    private float offsetX = 1.5f;
    [SerializeField]
    private float dur = 2f;

    public void Summon(Vector3 targetPos, bool isFacingRight, int dmg)
    {
        // 站在目标前面（召唤者这一侧）
        transform.position = new Vector2(targetPos.x + (isFacingRight ? -offsetX : offsetX), targetPos.y);
        transform.rotation = isFacingRight ? Quaternion.identity : Quaternion.Euler(0, 180, 0);
        damager.damage = dmg;

        gameObject.SetActive(true);
        StartCoroutine(Destruction());
    }

    private IEnumerator Destruction()
    {
        yield return new WaitForSeconds(dur);
        gameObject.SetActive(false);
    }
}
