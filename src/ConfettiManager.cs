/*
 * Runs a confetti celebration around the camera. Fire takes the camera's position once and sets
 * two launch points 20 units to its left and right. A coroutine then, for about ten seconds, fires
 * a burst of 15 pooled pieces from the left, waits 1 second, fires 15 from the right, and waits 2
 * seconds. The time limit is checked only at the start of each 3-second cycle, so cycles begin at
 * 0, 3, 6 and 9 seconds. That means four rounds, with the last ending around 12 seconds.
 */
using System.Collections;
using UnityEngine;

public class ConfettiManager : Singleton<ConfettiManager>
{
    [SerializeField] private SimpleObjectPooler objectPooler;
    [SerializeField] private AudioClip se;

    GameObject go;
    Vector2[] cameraV2 = new Vector2[3];
    /// <summary>
    /// The wait objects are created once and reused on every loop instead of being allocated each
    /// time.
    /// </summary>
    readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(1);
    readonly WaitForSeconds waitForDelayFill1 = new WaitForSeconds(2);

    public void Fire()
    {
        // The camera position is captured once here, so the bursts keep their launch points even
        // if the camera moves later.
        cameraV2[0] = (Vector2)GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        cameraV2[1] = new Vector2(cameraV2[0].x - 20, cameraV2[0].y);
        cameraV2[2] = new Vector2(cameraV2[0].x + 20, cameraV2[0].y);
        StartCoroutine(RunAwayExit());
    }

    IEnumerator RunAwayExit()
    {
        float flickerStop = Time.time + 10;
        while (Time.time < flickerStop)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
            for (int i = 0; i < 15; i++)
            {
                go = objectPooler.GetPooledGameObject();
                go.SetActive(true);
                go.transform.position = cameraV2[1];
                go.GetComponent<Confetti>().RandomConfetti(true);
            }

            yield return waitForDelayFill;

            PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
            // The loop runs from 15 to 29, which is another 15 pieces. The index itself is not
            // used.
            for (int i = 15; i < 30; i++)
            {
                go = objectPooler.GetPooledGameObject();
                go.SetActive(true);
                go.transform.position = cameraV2[2];
                go.GetComponent<Confetti>().RandomConfetti(false);
            }

            yield return waitForDelayFill1;
        }
    }
}
