/*
 * Declares a tag initialized with dialog controller and window, then called asynchronously with a
 * value.
 */
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using System.Threading.Tasks;

public interface ITag
{
    Task Calling(string value);
    void Init(DialogController dialogController, IDialogWindow dialogWindow);
}
