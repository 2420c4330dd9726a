using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;
using VContainer;

public class StopMusicTag : TagBase
{
    [Inject]
    MusicController MusicController;

    /// <summary>
    /// Stops the music that is playing; the value is not used.
    /// </summary>
    public override Task Calling(string value)
    {
        StopMusic(value.Trim());
        return Task.CompletedTask;
    }

    void StopMusic(string soundName)
    {
        MusicController.StopCurrentMusic();
    }
}
