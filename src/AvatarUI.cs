/*
 * Shows the selected character's portrait and, for characters 5, 0, 1 and 4, a two-button skin
 * picker. Each of those four characters has its own skin choice, read from TempData in Start and
 * written back when a skin button is pressed. RefreshUI takes a character ID, stores it, redraws
 * the portrait, and then either hides the picker or fills its icons and moves the checkmark to the
 * saved choice. BtnSkin changes the choice for whichever character RefreshUI last set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarUI : MonoBehaviour
{
    /// <summary>
    /// Both entries get the same portrait sprite in RefreshAvatar.
    /// </summary>
    [SerializeField] Image[] imgChar;

    [SerializeField] GameObject skinUI;
    [SerializeField] RectTransform checkmark;
    [SerializeField] GameObject[] btnSkin;

    [Header("assets")]
    [SerializeField] Sprite[] imgChars; // all characters
    /// <summary>
    /// Alternate portraits, one per skinned character in the order 5, 0, 1, 4; used only when that
    /// character's choice is 1.
    /// </summary>
    [SerializeField] Sprite[] avatars;
    /// <summary>
    /// Picker icons in pairs, two per skinned character in the same order; for example, character 0
    /// uses entries 2 and 3.
    /// </summary>
    [SerializeField] Sprite[] avatarIcon;

    int avatarTan;
    int avatarJot;
    int avatarKak;
    int avatarDio;

    Sprite sprite;

    int characterID;

    void Start()
    {
        // RefreshUI reads these fields, so a call that comes before Start has run sees every
        // choice as 0.
        avatarTan = TempData.GetAvatarTan();
        avatarJot = TempData.GetAvatarJot();
        avatarKak = TempData.GetAvatarKak();
        avatarDio = TempData.GetAvatarDio();
    }
    public void RefreshUI(int charID)
    {
        characterID = charID;

        RefreshAvatar();

        if (characterID == 5 || characterID == 0 || characterID == 1 || characterID == 4)
        {
            skinUI.SetActive(true);
            RefreshAvatarIcon();
            if (characterID == 5)
            {
                SetSkinCheckmarkPosition(avatarTan);
            }
            else if (characterID == 0)
            {
                SetSkinCheckmarkPosition(avatarJot);
            }
            else if (characterID == 1)
            {
                SetSkinCheckmarkPosition(avatarKak);
            }
            else if (characterID == 4)
            {
                SetSkinCheckmarkPosition(avatarDio);
            }
        }
        else
        {
            skinUI.SetActive(false);
        }
    }

    void RefreshAvatar()
    {
        // A choice of 1 picks the alternate sprite; any other choice, or a character with no
        // skins, falls back to imgChars indexed by the character ID.
        if (characterID == 5 && avatarTan == 1)
        {
            sprite = avatars[0];
        }
        else if (characterID == 0 && avatarJot == 1)
        {
            sprite = avatars[1];
        }
        else if (characterID == 1 && avatarKak == 1)
        {
            sprite = avatars[2];
        }
        else if (characterID == 4 && avatarDio == 1)
        {
            sprite = avatars[3];
        }
        else
        {
            sprite = imgChars[characterID];
        }

        imgChar[0].sprite = sprite;
        imgChar[1].sprite = sprite;
    }

    void RefreshAvatarIcon()
    {
        if (characterID == 5)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[0];
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[1];
        }
        else if (characterID == 0)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[2];
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[3];
        }
        else if (characterID == 1)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[4];
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[5];
        }
        else if (characterID == 4)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[6];
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[7];
        }
    }

    /// <summary>
    /// The skin choice is also the button index, so i has to be a valid index into btnSkin.
    /// </summary>
    void SetSkinCheckmarkPosition(int i)
    {
        checkmark.position = btnSkin[i].GetComponent<RectTransform>().position;
    }

    public void BtnSkin(int id)
    {
        // Pressing the button of the skin already chosen does nothing, not even the click sound.
        if (characterID == 5 && id == avatarTan)
        {
            return;
        }
        else if (characterID == 0 && id == avatarJot)
        {
            return;
        }
        else if (characterID == 1 && id == avatarKak)
        {
            return;
        }
        else if (characterID == 4 && id == avatarDio)
        {
            return;
        }

        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        if (characterID == 5)
        {
            avatarTan = id;
            TempData.SetAvatarTan(avatarTan);
        }
        else if (characterID == 0)
        {
            avatarJot = id;
            TempData.SetAvatarJot(avatarJot);
        }
        else if (characterID == 1)
        {
            avatarKak = id;
            TempData.SetAvatarKak(avatarKak);
        }
        else if (characterID == 4)
        {
            avatarDio = id;
            TempData.SetAvatarDio(avatarDio);
        }
        // The portrait and checkmark are redrawn directly rather than through RefreshUI, so the
        // picker icons stay as they are.
        RefreshAvatar();
        SetSkinCheckmarkPosition(id);
    }
}
