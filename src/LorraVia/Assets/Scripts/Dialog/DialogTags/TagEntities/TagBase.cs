/*
 * Base for dialog tags: Init stores the controller and window a tag acts on, and each subclass
 * handles its string value in Calling. Init has to run before Calling, because both fields start
 * out null.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;

namespace LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities
{
    public abstract class TagBase : ITag
    {
        protected IDialogWindow _dialogWindow;
        protected DialogController _dialogController;
        
        public abstract Task Calling(string value);

        public virtual void Init(DialogController dialogController, IDialogWindow dialogWindow)
        {
            this._dialogController = dialogController;
            _dialogWindow = dialogWindow;
        }
        
    }
}
