using System;

/// <summary>
/// One line of Resources/Data/Dialogue.json; JsonUtility maps the fields by exact name.
/// </summary>
[Serializable]
public class DialogueInfo
{
    public int ID;
    public string Speaker;
    public string Line;
}
