/*
 * A placeable web area. Fire moves it to a point, sets its damage and the move-speed multiplier of
 * its area, and activates it. After the given duration it plays its "disappear" animation.
 */
using UnityEngine;
using System.Collections;

public class JolyneWeb : MonoBehaviour
{
    [SerializeField]
    private Animator            animator;
    [SerializeField]
    private Damager             damager;
    [SerializeField]
    private AreaMoveSpeed       areaMoveSpeed;

    public void Fire(Vector2 v2, float dur, int dmg, float moveSpeedMult)
    {
        transform.position = v2;

        damager.damage = dmg;

        areaMoveSpeed.SetMult(moveSpeedMult);

        // Activated before StartCoroutine, since Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);

        StartCoroutine(Destruction(dur));
    }

    private IEnumerator Destruction(float dur)
    {
        yield return new WaitForSeconds(dur);

        animator.Play("disappear");
    }
}
