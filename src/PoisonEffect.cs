/*
 * Plays "poison" on the animator at index i, after moving it to a random local offset of up to 0.5
 * in x and 0.8 in y.
 */
using UnityEngine;

public class PoisonEffect : MonoBehaviour
{
    [SerializeField] Animator[] animator;

    private void AnimFire(int i)
    {
        animator[i].transform.localPosition = new(Random.Range(-0.5f, 0.5f), (Random.Range(-0.8f, 0.8f)));
        animator[i].Play("poison");
    }
}
