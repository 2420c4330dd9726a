/*
 * Asset listing named scene mini games. CreateList must run before GetByName; it gives each game
 * the scene service and indexes it by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSceneMiniGameList", menuName = "MiniGames/Scene Mini Game List", order = 2)]
public class MiniGamesList : ScriptableObject
{
    [Serializable]
    public struct MiniGameListEntity
    {
        public string name;
        public SceneMiniGame SceneMiniGame;
    }
    
    [SerializeField] private List<MiniGameListEntity> _games = new List<MiniGameListEntity>();
    
    private Dictionary<string,SceneMiniGame> _gamesDict;

    public void CreateList(SceneService sceneService)
    {
        _gamesDict = new Dictionary<string, SceneMiniGame>();
        
        foreach(MiniGameListEntity entity in _games)
        {
            entity.SceneMiniGame.Init(sceneService);
            // A repeated name makes Dictionary.Add throw.
            _gamesDict.Add(entity.name, entity.SceneMiniGame);
        }
    }

    public IMiniGame GetByName(string name)
    {
        // An unknown name returns null.
        return _gamesDict.GetValueOrDefault(name);
    }
}
