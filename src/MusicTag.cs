using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;
using VContainer;

/// <summary>
/// Plays the requested track as the music, in place of the one playing.
/// </summary>
public class MusicTag : TagBase
{
    [Inject]
    MusicController MusicController;

    public override Task Calling(string value)
    {
        PlayMusic(value.Trim());
        return Task.CompletedTask;
    }

    void PlayMusic(string soundName)
    {
        Debug.Log("Play sound: " + soundName);
        MusicController.PlayMusic(soundName);
    }
}
