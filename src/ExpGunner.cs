/*
 * Sprays experience bullets from a pool that home in on the player. Fire looks up the
 * Player-tagged object once and starts Flicker, which fires one pooled bullet every 0.05 s for exp
 * × 0.05 s, so about one bullet per point of exp. Each bullet gets a random angle offset and runs
 * its homing coroutine on this object.
 */
using System.Collections;
using UnityEngine;

public class ExpGunner : Singleton<ExpGunner>
{
    [SerializeField] SimpleObjectPooler objectPooler;//物体池
    readonly WaitForSeconds wfs = new WaitForSeconds(0.05f);
    GameObject player;
    float ballisticAngle;//弹道线最大角度

    public void Fire(int exp, Vector2 v2)
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        StartCoroutine(Flicker(exp * 0.05f, v2));
    }

    IEnumerator Flicker(float dur, Vector2 initV2)
    {
        float flickerStop = Time.time + dur;

        while (Time.time < flickerStop)
        {
            Fire(initV2);
            yield return wfs;
        }
    }

    void Fire(Vector2 initV2)
    {
        GameObject bullet = objectPooler.GetPooledGameObject();

        // When the pool has nothing to give, that shot is skipped.
        if (bullet != null)
        {
            bullet.transform.position = initV2;
            bullet.SetActive(true);
            // The ints make this 40 to 49 degrees.
            ballisticAngle = Random.Range(40, 50);
            StartCoroutine(bullet.GetComponent<ExpGuidance>().HomingCoroutine(player, ballisticAngle));
        }
    }
}
