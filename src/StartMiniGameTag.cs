using System;
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;
using VContainer;

public class StartMiniGameTag : TagBase
{
    [Inject]
    MiniGamesList games;

    [System.Serializable]
    public struct MiniGame {
        public string name;
        public IMiniGame game;
    }

    Action _endDialogHandler;

    /// <summary>
    /// The minigame starts when the dialog ends, not now; the handler removes itself after one run.
    /// A later minigame tag replaces the one still pending.
    /// </summary>
    public override Task Calling(string value)
    {
        Cleanup();
        _endDialogHandler = () => {
            
            var game = games.GetByName(value.Trim());
            if (game != null) {
                game.StartGame();             
            }

            Cleanup(); 
        };
        
        _dialogController.EndDialog += _endDialogHandler;
        
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Unsubscribes the pending handler so it runs at most once.
    /// </summary>
    public void Cleanup()
    {
        if (_endDialogHandler != null)
        {
            _dialogController.EndDialog -= _endDialogHandler;
            _endDialogHandler = null;
        }
    }
}
