/*
 * Stops the running dialog through the controller; the tag value is ignored.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;

public class EndDialogTag : TagBase
{
    public override Task Calling(string value)
    {
        _dialogController.StopDialog();

        return Task.CompletedTask;
    }
}
