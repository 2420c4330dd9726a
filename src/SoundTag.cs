/*
 * Plays the trimmed tag value once as an FMOD event path through RuntimeManager.PlayOneShot; no
 * instance is kept, so it cannot be stopped from here.
 */
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using UnityEngine;

public class SoundTag : TagBase
{
    /// <summary>
    /// Plays the named sound once.
    /// </summary>
    public override Task Calling(string value)
    {
        PlaySound(value.Trim());
        return Task.CompletedTask;
    }

    void PlaySound(string soundName)
    {
        FMODUnity.RuntimeManager.PlayOneShot(soundName);
    }
}
