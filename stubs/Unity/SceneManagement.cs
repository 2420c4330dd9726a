// Stand-in for UnityEngine.SceneManagement: scenes are build callbacks the host registers by name
// (Engine.RegisterScene); a load swaps the scene in at the end of the next frame.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public event Action<AsyncOperation> completed;

        internal void Complete() => completed?.Invoke(this);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static SceneManager()
        {
            Engine.ResetAll += () => sceneLoaded = null;
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        /// <summary>
        /// A name with no registered scene logs an error, loads nothing and gives null.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            Engine.RequestScene(sceneName, operation);
            return operation;
        }

        /// <summary>
        /// Only the loaded scene is found; another name gives an invalid scene.
        /// </summary>
        public static Scene GetSceneByName(string name) => name == Engine.ActiveScene ? new Scene { name = name } : default;

        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}
