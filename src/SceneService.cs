using System;
using Assets.Scripts.App.Scene;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name or by id. ScenLoaded is raised once the requested scene has loaded, which is
/// a later frame than the request.
/// </summary>
public class SceneService : ISceneAsyncLoader
{
    public event Action ScenLoaded;

    public void LoadSceneByName(string sceneName)
    {
        LoadAsync(sceneName).Forget();
    }

    public void LoadMainMenu()
    {
        LoadSceneByName(SceneId.MainMenu.ToSceneName());
    }

    public UniTask LoadAndActivateAsync(SceneId sceneId)
    {
        return LoadAsync(sceneId.ToSceneName());
    }

    /// <summary>
    /// An unknown scene is logged by SceneManager; nothing loads and ScenLoaded is not raised.
    /// </summary>
    private async UniTask LoadAsync(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        if (operation == null)
        {
            return;
        }

        var loaded = new UniTaskCompletionSource();
        operation.completed += _ => loaded.TrySetResult();
        await loaded.Task;
        ScenLoaded?.Invoke();
    }
}
