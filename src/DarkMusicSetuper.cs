/*
 * Activatable target that switches the injected MusicController to the dark gameplay music;
 * deactivating does nothing.
 */
using UnityEngine;
using VContainer;

public class DarkMusicSetuper : MonoBehaviour, IActivatable
{
    [Inject]
    private MusicController _musicController;

    public void Activate()
    {
        _musicController.PlayGamePlayDarkMusic();
    }

    public void Deactivate()
    {
        
    }
}
