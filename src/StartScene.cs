/*
 * Title screen. Pressing start plays the exit animation and loads the stage select scene in the
 * background. Activation is held back for one second so the animation can finish first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartScene : MonoBehaviour
{
    [SerializeField]
    private Animator animator;


    private void Start()
    {
        SoundManager.Instance.PlayBGM("start");
    }

    public void BtnGameStart()
    {
        SoundManager.Instance.PlaySystemSE(0);
        animator.SetTrigger("Exit");
        StartCoroutine(LoadCoroutine());
    }

    IEnumerator LoadCoroutine()
    {
        AsyncOperation loadingOperation = LoadScene.StageSelect();
        // The load continues in the background, but the scene does not switch until this is set
        // back to true.
        loadingOperation.allowSceneActivation = false;

        yield return new WaitForSeconds(1f);

        loadingOperation.allowSceneActivation = true;
    }

    
}
