using System;
using System.IO;
using System.Linq;
using Assets.Scripts.App.Scene;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using VContainer.Unity;
using FMODUnity;
using Object = UnityEngine.Object;
using VContainer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a clean world: no objects, time 0, fresh prefs in a file of its own.
    /// </summary>
    public abstract class World : IDisposable
    {
        protected World()
        {
            Engine.Reset();
            Debug.ToConsole = false;
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.txt");
            UnityEngine.Random.InitState(7);
        }

        public void Dispose()
        {
            File.Delete(PlayerPrefs.FilePath);
        }

        /// <summary>
        /// The App scene as the start builds it.
        /// </summary>
        protected static GameSceneScope App() => GameScenes.BuildApp();

        protected static T Resolve<T>(GameSceneScope app) => app.Container.Resolve<T>();

        /// <summary>
        /// The start's App scene, its scenes registered and the gameplay scene loaded, the player
        /// standing at the room's spawn.
        /// </summary>
        protected static Player StartGame()
        {
            App();
            GameScenes.RegisterScenes();
            SceneManager.LoadScene(GameScenes.GameScene);
            Engine.Run(0.5f);
            return Object.FindAnyObjectByType<Player>();
        }

        /// <summary>
        /// Objects added to a standing scene as its scene file would hold them: injected by its scope.
        /// </summary>
        protected static GameObject Add(LifetimeScope scope, Func<GameObject> build)
        {
            GameObject made = null;
            Engine.BuildScene(() =>
            {
                made = build();
                scope.Container.InjectGameObject(made);
            });
            return made;
        }

        protected static int Played(string sound) => RuntimeManager.Log.Count(entry => entry == sound);

        /// <summary>
        /// The object of that name under root, inactive ones included.
        /// </summary>
        protected static GameObject Named(GameObject root, string name)
            => root.GetComponentsInChildren<Transform>(true).First(t => t.gameObject.name == name).gameObject;

        protected static int Errors() => Debug.Records.Count(r => r.type == LogType.Error || r.type == LogType.Exception);

        protected static bool Logged(string text) => Debug.Records.Any(r => r.message.Contains(text));

        protected static void Tap(string key)
        {
            InputSystem.Press("<Keyboard>/" + key);
            Engine.Step();
            InputSystem.Release("<Keyboard>/" + key);
            Engine.Step();
        }

        /// <summary>
        /// Clicks the active button of that name.
        /// </summary>
        protected static void Click(string name) => Pointer(GameObject.Find(name), ExecuteEvents.pointerClickHandler);

        protected static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> functor, GameObject over = null, Vector2 position = default)
            where T : IEventSystemHandler
        {
            var data = new PointerEventData(null) { position = position, pointerCurrentRaycast = new RaycastResult { gameObject = over } };
            ExecuteEvents.Execute(target, data, functor);
        }
    }
}
