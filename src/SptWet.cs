using System.Collections;
using UnityEngine;

/// <summary>
/// Jolyne's ground support summon: appears at her position, hits with its damager and leaves
/// after dur seconds.
/// </summary>
public class SptWet : MonoBehaviour
{
    [SerializeField]
    private Damager damager;
    [SerializeField]
    private float dur = 2f;

    private Coroutine destruction;

    public void Summon(Vector3 pos, int dmg)
    {
        transform.position = pos;
        damager.damage = dmg;

        gameObject.SetActive(true);
        // 再次召唤时重新计时，也可再次命中
        damager.ClearIgnoreList();
        if (destruction != null) StopCoroutine(destruction);
        destruction = StartCoroutine(Destruction());
    }

    private IEnumerator Destruction()
    {
        yield return new WaitForSeconds(dur);
        gameObject.SetActive(false);
    }
}
