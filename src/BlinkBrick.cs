/*
 * Sets the "on" trigger on every linked animator when AnimNextOn runs.
 */
using UnityEngine;

public class BlinkBrick : MonoBehaviour
{
    public Animator[] animators;

    private void AnimNextOn()
    {
        if (animators.Length == 0)
            return;

        for (int i = 0; i < animators.Length; i++)
            animators[i].SetTrigger("on");
    }
}
