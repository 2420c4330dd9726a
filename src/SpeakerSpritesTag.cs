/*
 * Trims each comma-separated name and has the window load them as the dialog's sprite set,
 * replacing the previous set; an ArgumentException while loading, such as a repeated name, is
 * logged.
 */
using System.Linq;
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class SpeakerSpritesTag : TagBase
{
    public override async Task Calling(string value)
    {
        var splited = value.Split(',');

        for (int i = 0; i < splited.Count(); i++)
        {
            splited[i] = splited[i].Trim();
        }

        try
        {
            await _dialogWindow.LoadSprites(splited);
        }
        catch (System.ArgumentException err)
        {
            Debug.LogError(err.Message);
        }
    }
}
