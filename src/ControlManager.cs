/*
 * Sets up the on-screen control buttons when the level starts: it hides buttons 3 and 4 according
 * to the current stage's ControlType, then shifts buttons sideways by the saved option slider
 * values. ControlOff and ControlOn move the whole control root out of view and back.
 */
using UnityEngine;
public class ControlManager : Singleton<ControlManager>
{
    [SerializeField] RectTransform[] controlBtn;
    [SerializeField] RectTransform rt;

    void Start()
    {
        InitType();
        InitTransform();
    }

    private void InitType()
    {
        int id = TempData.GetStageID();
        // ControlType 2 hides buttons 3 and 4, 1 hides only 4, and any other value shows both.
        int controlType = PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[id].ControlType;
        switch (controlType)
        {
            case 2:
                controlBtn[4].gameObject.SetActive(false);
                controlBtn[3].gameObject.SetActive(false);
                break;
            case 1:
                controlBtn[4].gameObject.SetActive(false);
                controlBtn[3].gameObject.SetActive(true);
                break;
            default:
                controlBtn[4].gameObject.SetActive(true);
                controlBtn[3].gameObject.SetActive(true);
                break;
        }
    }
    
    private void InitTransform()
    {
        Options options = PersistentSingleton<ReadAllText>.Instance.Options();
        float a = options.ControlSlider0;
        float b = options.ControlSlider1;

        // Offsets add to the current positions, scaled by 4; e.g. a=5 and b=10 move button 0 right
        // by 20, button 1 right by 60, buttons 2 and 4 left by 20 and button 3 left by 60.
        controlBtn[0].localPosition = new Vector2(controlBtn[0].localPosition.x + (a * 4), controlBtn[0].localPosition.y);
        controlBtn[1].localPosition = new Vector2(controlBtn[1].localPosition.x + ((b+a) * 4), controlBtn[1].localPosition.y);
        controlBtn[2].localPosition = new Vector2(controlBtn[2].localPosition.x - (a * 4), controlBtn[2].localPosition.y);
        controlBtn[3].localPosition = new Vector2(controlBtn[3].localPosition.x - ((b+a) * 4), controlBtn[3].localPosition.y);
        controlBtn[4].localPosition = new Vector2(controlBtn[4].localPosition.x - (a * 4), controlBtn[4].localPosition.y);
    }

    public void ControlOff()
    {
        rt.anchoredPosition = new Vector2(0f, 500f);
    }

    public void ControlOn()
    {
        rt.anchoredPosition = Vector2.zero;
    }

}
