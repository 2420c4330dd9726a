/*
 * Logs the tag value and passes it to the controller's SetActiveWindow to switch the window the
 * dialog uses.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class DialogWindowTag : TagBase
{
    public override Task Calling(string value)
    {
        Debug.Log("set window " + value);

        _dialogController.SetActiveWindow(value);
        
        return Task.CompletedTask;
    }
}
