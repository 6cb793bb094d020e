/*
 * The first time an object tagged Player enters the trigger, this fades its own sprite and places
 * one coin at each of the first four points, 0.05 seconds apart. Later entries are ignored.
 */
using System.Collections;
using UnityEngine;

public class CoinTriggerArrow : MonoBehaviour
{
    /// <summary>
    /// Needs at least four entries, because SetCoinEach reads indices 0 through 3.
    /// </summary>
    [SerializeField] private Transform[] points;

    bool alreadyTriggered = false;
    private int pointIndex;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (alreadyTriggered)
            return;

        if (collision.gameObject.tag != "Player")
            return;

        alreadyTriggered = true;

        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 100);
        StartCoroutine(SetCoinEach());
    }

    private IEnumerator SetCoinEach()
    {
        while(pointIndex < 4)
        {
            Singleton<CoinPooler>.Instance.SetCoin(points[pointIndex]);
            pointIndex++;
            yield return waitForDelayFill;
        }
    }
    readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);
}
