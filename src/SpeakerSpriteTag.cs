/*
 * Shows a loaded sprite in a portrait slot from a "name,slot" tag; with no comma the slot is 0, so
 * "guard" becomes "guard,0". Unknown names or slots throw ArgumentException in the window, which
 * is logged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class SpeakerSpriteTag : TagBase
{
    public override Task Calling(string value)
    {
        var splited = new List<string>(value.Split(','));
        if (splited.Count == 1)
        {
            splited.Add("0");
        }

        try
        {
            _dialogWindow.SetSpeakerSprite(splited[0].Trim(), int.Parse(splited[1].Trim()));
        }
        catch (System.ArgumentException err)
        {
            Debug.LogError(err.Message);
        }
        return Task.CompletedTask;
    }
}
