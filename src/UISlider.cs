/*
 * Draws a bar, such as a health bar, in a layout chosen by type: widths in half-value pixels for
 * types 0 and 1, or scaled to a fixed width for types 4 and 5. UpdateMaxValue sets the size and
 * the maximum and must come before UpdateValue, which divides by that maximum for types 4 and 5.
 * For types 0 and 5, fill[0] jumps to the new value while fill[1] trails behind it: after a
 * one-second pause it slides to the same width over about half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISlider : MonoBehaviour
{
    public RectTransform bg;
    public RectTransform[] fill;
    public float fillX = 200;
    bool delayFill = true;

    public int type;

    public Animator animator;

    [SerializeField] Text hpNum;
    float maxhp;
    float t;

    float fillSpeed = 2;

    WaitForSeconds waitForDelayFill = new WaitForSeconds(1);

    Coroutine bufferedFillingCoroutine;

    float currentFillAmount;
    float targetFillAmount;

    public void UpdateMaxValue(int maxValue)
    {
        switch (type)
        {
            case 0:
                // Half the value, rounded up: 101 gives 51 for the fill and 53 for the background.
                bg.sizeDelta = new Vector2(Mathf.Ceil(maxValue / 2f) + 2, bg.sizeDelta.y);
                fill[1].sizeDelta = new Vector2(Mathf.Ceil(maxValue / 2f), fill[1].sizeDelta.y);
                currentFillAmount = Mathf.Ceil(maxValue / 2f);
                break;
            case 1:
                bg.sizeDelta = new Vector2(Mathf.Ceil(maxValue / 2f) + 2, bg.sizeDelta.y);
                break;
            case 5:
                currentFillAmount = fillX;
                break;
            case 4:
                currentFillAmount = 52;
                break;
        }
        maxhp = maxValue;
    }

    public void UpdateValue(int value)
    {
        switch (type)
        {
            case 0:
                fill[0].sizeDelta = new Vector2(Mathf.Ceil(value / 2f), fill[0].sizeDelta.y);
                if (bufferedFillingCoroutine != null)
                {
                    // Restart from the buffer's current width, so an interrupted slide carries on
                    // from where it stopped instead of jumping.
                    currentFillAmount = fill[1].sizeDelta.x;
                    StopCoroutine(bufferedFillingCoroutine);
                }
                bufferedFillingCoroutine = StartCoroutine(BufferedFillingCoroutine(value));
                break;
            case 1:
                for (int i = 0; i < 2; i++)
                {
                    if (fill[i] != null)
                    {
                        fill[i].sizeDelta = new Vector2(Mathf.Ceil(value / 2f), fill[i].sizeDelta.y);
                    }
                }
                break;
            case 5:
                // Width scales to fillX: a value of 100 out of a maximum of 400, with fillX at
                // 200, gives a width of 50.
                fill[0].sizeDelta = new Vector2(value / maxhp * fillX, fill[0].sizeDelta.y);
                if (bufferedFillingCoroutine != null)
                {
                    currentFillAmount = fill[1].sizeDelta.x;
                    StopCoroutine(bufferedFillingCoroutine);
                }
                bufferedFillingCoroutine = StartCoroutine(BufferedFillingCoroutine(value));
                break;
            case 4:
                fill[0].sizeDelta = new Vector2(value / maxhp * 50, fill[0].sizeDelta.y);
                break;
        }
        if (hpNum != null)
        {
            // Shows text such as "60/100"; the maximum is a float, but a whole number prints
            // without decimals.
            hpNum.text = value + "/" + maxhp;
        }
    }

    IEnumerator BufferedFillingCoroutine(int value)
    {
        if (type == 0)
        {
            targetFillAmount = Mathf.Ceil(value / 2f);
        }
        else
        {
            targetFillAmount = value / maxhp * fillX;
        }

        if (delayFill)
        {
            yield return waitForDelayFill;
        }

        // With fillSpeed at 2, t reaches 1 after about 0.5 s; t can go past 1, but Lerp clamps it,
        // and the exact final value is set after the loop.
        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * fillSpeed;
            fill[1].sizeDelta = new Vector2(Mathf.Lerp(currentFillAmount, targetFillAmount, t), fill[1].sizeDelta.y);
            yield return null;
        }
        currentFillAmount = targetFillAmount;
        yield break;
    }

    public void AnimBlink()
    {
        if (animator != null)
        {
            animator.SetTrigger("Blink");
        }
    }
}
