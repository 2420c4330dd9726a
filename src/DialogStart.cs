/*
 * Enters dialog mode with the assigned dialogue asset as soon as Unity calls Start.
 */
using Solrodex;
using UnityEngine;
using VContainer;

public class DialogStart : MonoBehaviour
{
    public DialogueAsset dialogueAsset;
    [Inject]
    DialogController dialogController;

    public void Start()
    {
        dialogController.EnterDialogMode(dialogueAsset);
    }

}
