/*
 * Only stores a dialogue asset for other code to read.
 */
using Solrodex;
using UnityEngine;

public class InteractDialog : MonoBehaviour
{
    public DialogueAsset dialogueAsset;
}
