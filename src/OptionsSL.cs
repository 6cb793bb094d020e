/*
 * Saves and loads the player's settings as JSON at "/SaveData/Options.json". Every save builds a
 * new Options, writes it with CreateText, then pushes it into ReadAllText's copy so readers of
 * that copy see the change. ReadOptions writes the defaults first when the file does not exist
 * yet, so it always has a file to parse.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class Options
{
    public int BgmVolume;
    public int SfxVolume;
    public bool FloatImg;
    public bool FreeJump;
    public bool LevelTimerOn;
    public bool DialogueBox;
    public int ControlSlider0;
    public int ControlSlider1;

    public Options(int bgmVolume, int sfxVolume, bool floatImg, bool freeJump, bool levelTimerOn, bool dialogueBox, int controlSlider0, int controlSlider1)
    {
        this.BgmVolume = bgmVolume;
        this.SfxVolume = sfxVolume;
        this.FloatImg = floatImg;
        this.FreeJump = freeJump;
        this.LevelTimerOn = levelTimerOn;
        this.DialogueBox = dialogueBox;
        this.ControlSlider0 = controlSlider0;
        this.ControlSlider1 = controlSlider1;
    }
}

public static class OptionsSL
{

    static void SaveOptions(int bgmVolume, int sfxVolume, bool floatImg, bool freeJump, bool levelTimerOn, bool dialogueBox, int controlSlider0, int controlSlider1)
    {
        Options newOptions = new Options(bgmVolume, sfxVolume, floatImg, freeJump,levelTimerOn, dialogueBox, controlSlider0, controlSlider1);

        CreateText.PlayerDataCreateText(newOptions, "/SaveData/Options.json");
        ReadAllText.Instance.ReOptions(newOptions);
    }

    /// <summary>
    /// Default settings: both volumes at 5, all four toggles on, and both control sliders at 0.
    /// </summary>
    public static void SaveNewOptions()
    {
        SaveOptions(5, 5, true, true, true, true, 0, 0);
    }

    public static void SaveCurrentOptions(int bgmVolume, int sfxVolume, bool floatImg, bool freeJump, bool levelTimerOn, bool dialogueBox, int controlSlider0, int controlSlider1)
    {
        SaveOptions(bgmVolume, sfxVolume, floatImg, freeJump, levelTimerOn, dialogueBox, controlSlider0, controlSlider1);
    }

    public static Options ReadOptions()
    {
        // Reads the same relative path under Application.persistentDataPath.
        string filePath = Application.persistentDataPath + "/SaveData/Options.json";
        FileInfo fileInfo = new FileInfo(filePath);
        if (!fileInfo.Exists)
        {
            // Writes the defaults so that the read below finds a file on a first run.
            SaveNewOptions();
        }
        return JsonUtility.FromJson<Options>(File.ReadAllText(filePath));
    }
}
