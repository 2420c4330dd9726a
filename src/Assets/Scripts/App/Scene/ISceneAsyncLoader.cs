/*
 * Declares loading a scene by SceneId and activating it, awaitable as UniTask.
 */
using Cysharp.Threading.Tasks;

namespace Assets.Scripts.App.Scene
{
    public interface ISceneAsyncLoader
    {
        public UniTask LoadAndActivateAsync(SceneId sceneId);
    }
}
