/*
 * Fades a full-screen Image from opaque black to white or to transparent over a set time. At the
 * end of the fade the image is hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public Image Fader;

    public virtual void FaderOn(bool state, float duration)
    {
        if (Fader != null)
        {
            Fader.gameObject.SetActive(true);
            // Every fade begins from opaque black.
            Color originColor = new Color(0, 0, 0, 1f);
            Fader.color = originColor;
            if (state)
            {
                // Both alphas are 1 here, so the image turns white on the first frame, stays white
                // for the whole duration, then is hidden.
                StartCoroutine(FadeImage(Fader, duration, new Color(1f, 1f, 1f, 1.0f)));
            }
            else
            {
                StartCoroutine(FadeImage(Fader, duration, new Color(0f, 0f, 0f, 0f)));
            }
        }
    }

    public static IEnumerator FadeImage(Image target, float duration, Color color)
    {
        if (target == null) yield break;
        float alpha = target.color.a;
        // t advances by deltaTime / duration. Example: 0.5 s at 60 fps takes about 30 frames.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            if (target == null) yield break;
            // The RGB jumps straight to the target, and only the alpha is eased with SmoothStep.
            Color newColor = new Color(color.r, color.g, color.b, Mathf.SmoothStep(alpha, color.a, t));
            target.color = newColor;
            yield return null;
        }
        // Sets the exact end colour, since t stops short of 1.
        target.color = color;
        target.gameObject.SetActive(false);
    }
}
