using System;

/// <summary>
/// Resources/Data/Dialogue.json: every boss line, looked up by ID.
/// </summary>
[Serializable]
public class AllDialogueInfo
{
    public DialogueInfo[] dialogueInfos;
}
