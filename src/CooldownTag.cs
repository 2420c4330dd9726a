/*
 * Parses the tag value as a float and hands it to the window as the text speed modifier, which
 * DialogWindowBase adds to every letter's delay; window ArgumentExceptions are logged.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class CooldownTag : TagBase
{
    public override Task Calling(string value)
    {
        var valueResult = FloatParse.Parse(value);
        Debug.Log($"Set letter cooldown value '{value}' result '{valueResult}'");

        try
        {
            _dialogWindow.SetTextSpeedModifier(valueResult);
        }
        catch (System.ArgumentException err)
        {
            Debug.LogError(err.Message);
        }
        return Task.CompletedTask;
    }
}
