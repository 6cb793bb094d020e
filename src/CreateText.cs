/*
 * Serializes an object with JsonUtility and writes it to a file. PlayerDataCreateText writes under
 * Application.persistentDataPath and LocalDataCreateText under Application.dataPath. Each first
 * makes sure its fixed folder exists.
 */
using System.IO;
using UnityEngine;

public static class CreateText 
{
    /// <summary>
    /// Save  in Application.persistentDataPath
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path"></param>
    public static void PlayerDataCreateText(object data, string path)
    {
        CreateDirectory(Application.persistentDataPath + "/SaveData");
        // The path is appended directly, so it must begin with "/" and name a file inside the
        // folder created above.
        string fileName = Application.persistentDataPath + path;
        // JsonUtility writes only serializable fields, so the object must be a [Serializable]
        // class or a Unity object.
        string seri = JsonUtility.ToJson(data);
        WriteText(fileName, seri);
    }

    /// <summary>
    /// Save  in Application.dataPath
    /// </summary>
    /// <param name="data"></param>
    /// <param name="path"></param>
    public static void LocalDataCreateText(object data, string path)
    {
        CreateDirectory(Application.dataPath + "/Resources/Data");
        string fileName = Application.dataPath + path;
        string seri = JsonUtility.ToJson(data);
        WriteText(fileName, seri);
    }

    static void CreateDirectory(string directory)
    {
        if (Directory.Exists(directory)) { return; }
        Directory.CreateDirectory(directory);
    }

    static void WriteText(string fileName, string serializedString)
    {
        // File.CreateText replaces any existing file, so each save overwrites the whole file.
        StreamWriter sw = File.CreateText(fileName);
        sw.Write(serializedString);
        sw.Dispose();
        sw.Close();
    }

}
