using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class StopMusicTag : TagBase
{
    /// <summary>
    /// Logs an error on every call; nothing is stopped.
    /// </summary>
    public override Task Calling(string value)
    {
        PlayMusic(value.Trim());
        return Task.CompletedTask;
    }

    void PlayMusic(string soundName)
    {
        Debug.LogError("no DJ");
    }
}
