/*
 * Room activatable that switches to main menu music on Activate; Deactivate does nothing.
 */
using UnityEngine;
using VContainer;

public class MeinMusicSetuper : MonoBehaviour, IActivatable
{
    [Inject] private MusicController _musicController;

    public void Activate()
    {
        _musicController.PlayMainMenuMusic();
    }

    public void Deactivate()
    {
        
    }
}
