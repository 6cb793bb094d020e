/*
 * Runs two endless coroutines from Start: every 2 seconds an enemy is summoned at each of two side
 * points, and every 10 seconds a box is summoned. Both fire once immediately.
 */
using System.Collections;
using UnityEngine;

public class BoomerangManager : MonoBehaviour
{
    Vector2[] enemyV2 = new Vector2[2] { new Vector2(-2, 4), new Vector2(27, 4) };

    [SerializeField]
    GunnerSummon gunnerSummonBox;

    [SerializeField]
    GunnerSummon gunnerSummonEnemy;

    WaitForSeconds wfsEnemy = new WaitForSeconds(2f);

    WaitForSeconds wfsBox = new WaitForSeconds(10);

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(IEEnemy());
        StartCoroutine(IEBox());
    }

    IEnumerator IEEnemy()
    {
        while (true)
        {
            // One summoner is moved between the points, so each Fire lands on a different side.
            gunnerSummonEnemy.transform.position = enemyV2[0];
            gunnerSummonEnemy.Fire();
            gunnerSummonEnemy.transform.position = enemyV2[1];
            gunnerSummonEnemy.Fire();
            yield return wfsEnemy;
        }
    }

    IEnumerator IEBox()
    {
        while (true)
        {
            gunnerSummonBox.Fire();
            yield return wfsBox;
        }

    }
}
