using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话框: shows a boss's line as "Speaker: Line" and clears it showTime seconds later, so the boss
/// is never held up. Nothing is shown while the DialogueBox option is off.
/// </summary>
public class DialogueBox : Singleton<DialogueBox>
{
    [SerializeField] private Text text;
    [SerializeField] private float showTime = 3f;
    private AllDialogueInfo allDialogueInfo;
    private Coroutine hide;

    public void StartDialogue(int id)
    {
        // Read at each line, so the option counts from the next line on.
        if (!PersistentSingleton<ReadAllText>.Instance.Options().DialogueBox)
            return;

        DialogueInfo dialogueInfo = GetDialogueInfo(id);
        if (dialogueInfo == null)
            return;

        text.text = dialogueInfo.Speaker + ": " + dialogueInfo.Line;

        // A new line gets its full time.
        if (hide != null)
            StopCoroutine(hide);
        hide = StartCoroutine(Hide());
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(showTime);
        text.text = "";
        hide = null;
    }

    private DialogueInfo GetDialogueInfo(int id)
    {
        if (allDialogueInfo == null)
        {
            string jsonString = Resources.Load<TextAsset>("Data/Dialogue").ToString();
            allDialogueInfo = JsonUtility.FromJson<AllDialogueInfo>(jsonString);
        }

        foreach (DialogueInfo dialogueInfo in allDialogueInfo.dialogueInfos)
        {
            if (dialogueInfo.ID == id)
                return dialogueInfo;
        }
        return null;
    }
}
