/*
 * Holds at most one FMOD music instance handle. Each Play method goes through PlayMusic, which
 * stops and releases the current instance before it creates and starts the new one. Disabling the
 * component stops the music, and destroying it releases any instance still held.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using VContainer;

public class MusicController : MonoBehaviour
{
    private EventInstance currentMusicInstance;
    private string currentMusicPath = "";

    private void OnDisable()
    {
        StopCurrentMusic();
    }

    private void OnDestroy()
    {
        if (currentMusicInstance.isValid())
        {
            currentMusicInstance.release();
        }
    }

    public void PlayMainMenuMusic()
    {
        PlayMusic("event:/music/music_main_screen");
    }

    public void PlayGamePlayMusic()
    {
        PlayMusic("event:/music/music_gameplay");
    }
    
    public void PlayGamePlayDarkMusic()
    {
        PlayMusic("event:/music/music_gameplay_chase");
    }

    public void PlayMusic(string eventPath)
    {
        // Asking again for the path that is already playing, such as calling PlayGamePlayMusic
        // twice, keeps the running instance instead of restarting it.
        if (currentMusicPath == eventPath && currentMusicInstance.isValid())
        {
            return;
        }

        StopCurrentMusic();

        currentMusicInstance = RuntimeManager.CreateInstance(eventPath);
        currentMusicInstance.start();
        currentMusicPath = eventPath;
    }

    public void StopCurrentMusic()
    {
        if (currentMusicInstance.isValid())
        {
            currentMusicInstance.stop(STOP_MODE.ALLOWFADEOUT);
            currentMusicInstance.release();
            // Resetting to the default handle makes isValid return false, so later stop or release
            // calls skip it.
            currentMusicInstance = default;
            currentMusicPath = "";
        }
    }
}
