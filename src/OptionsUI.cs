/*
 * Drives the options panel. Init loads the saved Options and TempData values into the sliders and
 * toggles. Widget callbacks apply volume, control-layout and difficulty changes at once, and
 * BtnDone saves everything. The on flag stays false while Init assigns values, so those
 * assignments play no sound effects; it becomes true when setup ends and false again on exit.
 * Start records the base positions of the four control buttons, and ControlBtnSlider offsets them
 * from those stored points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsUI : MonoBehaviour
{
    [SerializeField]
    private Animator canvasAnim;
    [SerializeField]
    private Slider bgmSlider;
    [SerializeField]
    private Slider sfxSlider;
    [SerializeField]
    private Toggle floatImg;
    [SerializeField]
    private Toggle freeJump;
    [SerializeField]
    private GameObject freeJumpInfo;
    [SerializeField]
    private Toggle levelTimerOn;
    [SerializeField]
    private Toggle DialogueBox;

    [Header("Options1")]
    [SerializeField]
    private Animator animOptions1;
    [SerializeField]
    private GameObject control;
    [SerializeField]
    private RectTransform[] controlBtn;
    [SerializeField]
    private Slider[] controlSliders;
    private Options options;
    /// <summary>
    /// True only between the end of Init and BtnDone. PlaySE and SfxVolumeChanged play sounds only
    /// while it is set.
    /// </summary>
    private bool on;
    /// <summary>
    /// Positions captured in Start. Offsets are always applied to these base points, not to the
    /// current positions, so repeated slider moves do not pile up.
    /// </summary>
    private Vector2 controlBtn0V2, controlBtn2V2, controlBtn1V2, controlBtn3V2;

    [Header("3rd")]
    [SerializeField]
    private Slider[] thirdSliders;
    [SerializeField]
    private GameObject thirdInfo;
    [SerializeField]
    private Text thirdText;
    private Coroutine coroutine;
    /// <summary>
    /// One cached wait of 1 second, reused by every IEThirdInfo run.
    /// </summary>
    private WaitForSeconds wfs = new WaitForSeconds(1);

    private void Start()
    {
        controlBtn0V2 = new Vector2(controlBtn[0].localPosition.x, controlBtn[0].localPosition.y);
        controlBtn2V2 = new Vector2(controlBtn[2].localPosition.x, controlBtn[2].localPosition.y);
        controlBtn1V2 = new Vector2(controlBtn[1].localPosition.x, controlBtn[1].localPosition.y);
        controlBtn3V2 = new Vector2(controlBtn[3].localPosition.x, controlBtn[3].localPosition.y);
        
    }

    public void Init()
    {
        // Setting widget values here can fire their change callbacks, but those callbacks stay
        // silent because on is still false.
        options = ReadAllText.Instance.Options();
        bgmSlider.value = options.BgmVolume;
        sfxSlider.value = options.SfxVolume;
        floatImg.isOn = options.FloatImg;
        freeJump.isOn = options.FreeJump;
        levelTimerOn.isOn = options.LevelTimerOn;
        DialogueBox.isOn = options.DialogueBox;
        thirdSliders[0].value = TempData.GetBossHP();
        thirdSliders[1].value = TempData.GetBossAtk();
        controlSliders[0].value = options.ControlSlider0;
        controlSliders[1].value = options.ControlSlider1;
        // Lays out the control buttons from the restored slider values. This relies on Start
        // having already stored the base positions.
        ControlBtnSlider(0);
        ControlBtnSlider(1);
        on = true;

    }

    public void BtnDone()
    {
        // Slider values are cast to int and toggles are saved as they are. This also refreshes
        // ReadAllText's copy through OptionsSL.
        OptionsSL.SaveCurrentOptions((int)bgmSlider.value, (int)sfxSlider.value, floatImg.isOn, freeJump.isOn, levelTimerOn.isOn, DialogueBox.isOn, (int)controlSliders[0].value, (int)controlSliders[1].value);
        on = false;
        SoundManager.Instance.PlaySystemSE(1);
        canvasAnim.SetTrigger("exitOptions");
    }


    public void BgmVolumeChanged()
    {
        // Sliders are scaled by 0.1, so a value of 5 becomes a volume of 0.5.
        SoundManager.Instance.SetBgmVolume(bgmSlider.value * 0.1f);
    }

    public void SfxVolumeChanged()
    {
        SoundManager.Instance.SetSfxVolume(sfxSlider.value * 0.1f);
        if(on)
        SoundManager.Instance.PlaySystemSE(3);
    }

    public void PlaySE()
    {
        if (on)
        {
            SoundManager.Instance.PlaySystemSE(2);
        }
           
    }

    public void FreeJumpEnter()
    {
        freeJumpInfo.SetActive(true);
    }

    public void FreeJumpExit()
    {
        freeJumpInfo.SetActive(false);
    }

    public void BtnToG1()
    {
        SoundManager.Instance.PlaySystemSE(2);
        animOptions1.SetTrigger("g1");
        control.SetActive(true);
    }

    public void BtnToG0()
    {
        SoundManager.Instance.PlaySystemSE(2);
        animOptions1.SetTrigger("g0");
        control.SetActive(false);
    }

    /// <summary>
    /// Slider 0 moves button 0 right and button 2 left by value * 4. Slider 1 does the same to
    /// buttons 1 and 3. For example, a value of 5 shifts each pair 20 units apart from its base.
    /// Any other i only plays the sound.
    /// </summary>
    public void ControlBtnSlider(int i)
    {
        PlaySE();
        switch (i)
        {
            case 0:
                controlBtn[0].localPosition = new Vector2(controlBtn0V2.x + controlSliders[0].value * 4f, controlBtn0V2.y);
                controlBtn[2].localPosition = new Vector2(controlBtn2V2.x - controlSliders[0].value * 4f, controlBtn2V2.y);
                break;
            case 1:
                controlBtn[1].localPosition = new Vector2(controlBtn1V2.x + controlSliders[1].value * 4f, controlBtn1V2.y);
                controlBtn[3].localPosition = new Vector2(controlBtn3V2.x - controlSliders[1].value * 4f, controlBtn3V2.y);
                break;
        }
        
    }

    /// <summary>
    /// Index 0 stores the boss HP setting and index 1 stores the boss attack setting in TempData.
    /// Either way the info panel is shown again.
    /// </summary>
    public void ThirdSlider(int i)
    {
        PlaySE();

        if(i == 0)
        {
            TempData.SetBossHP((int)thirdSliders[0].value);
        }
        else if(i == 1)
        {
            TempData.SetBossAtk((int)thirdSliders[1].value); 
        }

        // Stopping the previous run keeps a single timer, so the panel hides 1 second after the
        // last change, not the first.
        if (coroutine != null) StopCoroutine(coroutine);
        coroutine = StartCoroutine(IEThirdInfo());
    }

    IEnumerator IEThirdInfo()
    {
        ThirdEnter();
        yield return wfs;
        ThirdExit();
    }

    public void ThirdEnter()
    {
        // The multipliers are shown as percentages: 1.5 displays as 150, labelled enemy health and
        // enemy damage.
        thirdText.text = TempData.GetBossHPMultiply() * 100f + "%敌人生命值\n" + TempData.GetBossAtkMultiply() * 100f + "%敌人伤害";
        thirdInfo.SetActive(true);
    }

    public void ThirdExit()
    {
        thirdInfo.SetActive(false);
    }
}
