/*
 * Trims the tag value and passes it to the window's ChangeBackground; an ArgumentException, such
 * as DialogWindow's unknown-name error, is logged instead of thrown.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class BackgroundTag : TagBase
{
    public override Task Calling(string value)
    {
        try
        {
            _dialogWindow.ChangeBackground(value.Trim());
        }
        catch (System.ArgumentException err)
        {
            Debug.LogError(err.Message);
        }
        return Task.CompletedTask;
    }
}
