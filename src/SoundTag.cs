using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class SoundTag : TagBase
{
    /// <summary>
    /// Logs an error on every call; the sound name is not used.
    /// </summary>
    public override Task Calling(string value)
    {
        PlaySound(value.Trim());
        return Task.CompletedTask;
    }

    void PlaySound(string soundName)
    {
        Debug.LogError("no DJ");

    }
}
