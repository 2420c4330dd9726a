/*
 * Room activatable that switches to gameplay music on Activate; Deactivate does nothing.
 */
using UnityEngine;
using VContainer;

public class GamePlayMusicSetuper : MonoBehaviour, IActivatable
{
    [Inject] private MusicController _musicController;

    public void Activate()
    {
        _musicController.PlayGamePlayMusic();
    }

    public void Deactivate()
    {
        
    }
}
