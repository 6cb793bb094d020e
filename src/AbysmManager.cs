/*
 * Shows a vehicle effect on the player and a remaining-uses icon. IggyStart picks a sprite, sound
 * and animator trigger by type, spends one use and parents the vehicle object to the player.
 * IggyEnd returns the vehicle object to this object and plays the matching exit trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AbysmManager : Singleton<AbysmManager>
{
    [SerializeField]
    private int type;//0Hanged Man1Justice
    /// <summary>
    /// Used as an index into Style, and into dieSE for type 0, so those arrays need an entry for
    /// every value times takes.
    /// </summary>
    [SerializeField]
    private int times = 3;
    [SerializeField]
    private GameObject vehicles;
    private Animator vehiclesAnim;

    [SerializeField]
    private AudioClip[] dieSE;
    //UI
    [SerializeField]
    private Image vehiclesUI;
    [SerializeField]
    private Sprite[] vehiclesUIs;
    [SerializeField]
    private Image timesUI;//可用次数
    [SerializeField]
    private Sprite[] Style;
    [SerializeField]
    private Animator animUI;

    private PlayerControl playerControl;

    public int GetAbysmType()
    {
        return type;
    }

    public int GetAbysmTimes()
    {
        return times;
    }

    void Start()
    {
        vehiclesAnim = vehicles.GetComponent<Animator>();
    }

    public void IggyStart(PlayerControl pc)
    {
        // Shows the count before spending a use; UpdataNum swaps in the new count 0.8 seconds
        // later, for example 3 and then 2.
        timesUI.sprite = Style[times];

        if (type == 0)
        {
            vehiclesUI.sprite = vehiclesUIs[0];
            PersistentSingleton<SoundManager>.Instance.PlaySE(dieSE[times], transform.position);
            vehiclesAnim.SetTrigger("iggy");
        }
        else if (type == 1)
        {
            vehiclesUI.sprite = vehiclesUIs[1];
            PersistentSingleton<SoundManager>.Instance.PlaySE(dieSE[0], transform.position);
            vehiclesAnim.SetTrigger("pop");
        }
        animUI.SetTrigger("on");
        times--;

        StartCoroutine(UpdataNum());

        playerControl = pc;
        // Moved to the player first and then parented, so it follows the player from the player's
        // position.
        vehicles.transform.position = playerControl.transform.position;
        vehicles.transform.parent = playerControl.transform;
    }

    public void IggyEnd()
    {
        vehicles.transform.parent = transform;

        if (type == 0)
        {
            vehiclesAnim.SetTrigger("none");
        }
        else if (type == 1)
        {
            vehiclesAnim.SetTrigger("popExit");
        }
    }

    private IEnumerator UpdataNum()
    {
        yield return new WaitForSeconds(0.8f);
        timesUI.sprite = Style[times];
    }
}
