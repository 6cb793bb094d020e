/*
 * Destroys its GameObject after a delay set in the Inspector, using a coroutine started in Start.
 */
using System.Collections;
using UnityEngine;

public class Duration : MonoBehaviour
{
    public float TimeBeforeDestruction;

    WaitForSeconds _timeBeforeDestructionWFS;

    void Start()
    {
        // Zero means the object is never destroyed by this component.
        if (TimeBeforeDestruction != 0.0f)
        {
            // The wait is built once in Start, so changing TimeBeforeDestruction later has no
            // effect.
            _timeBeforeDestructionWFS = new WaitForSeconds(TimeBeforeDestruction);
            StartCoroutine(Destruction());
        }
    }

    protected virtual IEnumerator Destruction()
    {
        yield return _timeBeforeDestructionWFS;
        Destroy(gameObject);
    }
}
