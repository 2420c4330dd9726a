using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

/// <summary>
/// Logs the requested track name; no audio is played.
/// </summary>
public class MusicTag : TagBase
{
    public override Task Calling(string value)
    {
        PlayMusic(value.Trim());
        return Task.CompletedTask;
    }

    void PlayMusic(string soundName)
    {
        Debug.LogError("no DJ");

        Debug.Log("Play sound: " + soundName);
    }
}
