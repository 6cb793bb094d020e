using System.Collections;
using UnityEngine;

/// <summary>
/// Jolyne's guard summon: when ready it appears on her, takes the hit and keeps her invulnerable
/// for dur seconds; then it is ready again cdTime seconds after it appeared.
/// </summary>
public class SptAns : MonoBehaviour
{
    [SerializeField]
    private float dur = 1f;
    [SerializeField]
    private float cdTime = 10f;

    private float readyTime;

    /// <summary>
    /// Returns whether the hit gets through: false when the summon blocks it.
    /// </summary>
    public bool Summon(Jolyne self)
    {
        if (Time.time < readyTime) return true;
        readyTime = Time.time + cdTime;

        transform.position = self.transform.position;
        transform.rotation = self.transform.rotation;
        gameObject.SetActive(true);

        // 3 = spt 无敌
        self.InvulnerableOn3();
        StartCoroutine(Destruction(self));
        return false;
    }

    private IEnumerator Destruction(Jolyne self)
    {
        yield return new WaitForSeconds(dur);
        self.InvulnerableOff3();
        gameObject.SetActive(false);
    }
}
