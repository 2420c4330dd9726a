/*
 * Asset for a mini game played in its own scene. StartGame loads gameScene and, once the scene
 * service reports a load, hands this asset to the scene's MiniGameEntryPoint; GameOver loads
 * sceneAfter. Init must supply the scene service first.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSceneMiniGame", menuName = "MiniGames/Scene Mini Game", order = 1)]
public class SceneMiniGame : ScriptableObject, IMiniGame
{
    [SerializeField] public string gameScene;
    [SerializeField] public string sceneAfter;
    
    private SceneService _sceneService;
    
    public event Action OnGameStart;
    public event Action OnGameOver;

    
    public void Init(SceneService sceneService)
    {
        _sceneService = sceneService;
    }



    public void StartGame()
    {
        OnGameStart?.Invoke();
        _sceneService.LoadSceneByName(gameScene);
        _sceneService.ScenLoaded += EnterTheGame; 
    }

    public void EnterTheGame()
    {
        MiniGameEntryPoint entry = FindFirstObjectByType<MiniGameEntryPoint>();

        if (entry != null)
        {
            Debug.Log("Init Mini game");
            entry.Init(this);
        }
        else
        {
            Debug.LogError("no MiniGameEntryPoint on scene");
        }

        // Unsubscribing here means each StartGame hands the asset over only once.
        _sceneService.ScenLoaded -= EnterTheGame;
    }

    public void GameOver()
    {
        OnGameOver?.Invoke();
        _sceneService.LoadSceneByName(sceneAfter);
    }
    
}
