/*
 * Logs the tag value and sets it, untrimmed, as the speaker name the window shows.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class SpeakerTag : TagBase
{
    public override Task Calling(string value)
    {
        Debug.Log($"Speaker " + value);

        _dialogWindow.SetName(value);

        return Task.CompletedTask;
    }
}
