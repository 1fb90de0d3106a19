/*
 * Serializable pair of a dialog id and the index of the character who speaks it.
 */
using UnityEngine;

[System.Serializable]
public class DialogCutscene
{
    public string dialogID;
    public int characterIndex;

    public DialogCutscene(string dialogID, int characterIndex)
    {
        this.dialogID = dialogID;
        this.characterIndex = characterIndex;
    }
}
