/*
 * Receives its mini game on scene load and forwards GameOver to it once it is set.
 */
using UnityEngine;

public class MiniGameEntryPoint : MonoBehaviour
{

    private IMiniGame _game;
    
    public void Init( IMiniGame game  )
    {
        _game = game;
        
    }

    public void GameOver()
    {
        _game?.GameOver();
    }
}
