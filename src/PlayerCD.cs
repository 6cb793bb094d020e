/*
 * A reusable ability cooldown with a UI fill bar. Init shows the UI and enables it. Work then
 * returns true and starts the cooldown only when enabled and ready. The CD coroutine drains the
 * bar and marks it ready again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerCD : MonoBehaviour
{
    [SerializeField]
    private GameObject          ui;
    [SerializeField]
    private Image               fill;
    [SerializeField]
    private float               cdTime      =  5;

    private bool                isReady     = true;
    
    private bool                enable;

    public void Init()
    {
        ui.SetActive(true);
        enable = true;
    }

    public bool Work()
    {
        // Before Init, every call returns false, so the ability never fires.
        if (enable && isReady)
        {
            isReady = false;
            
            StartCoroutine(CD());

            return true;
        }
        return false;
    }

    private IEnumerator CD()
    {
        float cdValue = cdTime;
        // The length is captured at the start, so a SetCD call only affects the next cooldown.
        // With cdTime 5, after 1 s the fill shows 4 / 5 = 0.8.
        float length = cdTime;

        while (cdValue > 0)
        {
            fill.fillAmount = cdValue/length;

            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0);
            
            yield return null;
        }
        
        isReady = true;
    }

    public void SetCD(float f)
    {
        cdTime = f;
    }
}
