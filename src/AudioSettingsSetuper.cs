/*
 * Copies the three volume values from a Settings object onto FMOD VCAs, finding each VCA by a path
 * built from a fixed prefix and a bus name.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "audio setup", menuName = "Audio/audio setup", order = 1)]
public class AudioSettingsSetuper : ScriptableObject
{
    public void Setup(Settings settings)
    {
        ChangeVolume("master", settings.MasterVolume);
        ChangeVolume("sound", settings.EffectsVolume);
        ChangeVolume("music", settings.MusicVolume);
    }

    public void ChangeVolume(string parameter, float volumeSlider)
    {
        Debug.LogWarning("Настрой тут громкость");
        // The path is "vca:/" followed by the name, so "music" resolves to "vca:/music". The
        // slider value is passed to the VCA as its volume without change.
        FMOD.Studio.VCA vca = FMODUnity.RuntimeManager.GetVCA("vca:/" + parameter);

        vca.setVolume(volumeSlider);
    }
}
