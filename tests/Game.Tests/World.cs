using System;
using System.IO;
using System.Linq;
using Assets.Scripts.App.Scene;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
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

        protected static int Errors() => Debug.Records.Count(r => r.type == LogType.Error || r.type == LogType.Exception);

        protected static bool Logged(string text) => Debug.Records.Any(r => r.message.Contains(text));

        protected static void Tap(string key)
        {
            InputSystem.Press("<Keyboard>/" + key);
            Engine.Step();
            InputSystem.Release("<Keyboard>/" + key);
            Engine.Step();
        }

        protected static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> functor, GameObject over = null, Vector2 position = default)
            where T : IEventSystemHandler
        {
            var data = new PointerEventData(null) { position = position, pointerCurrentRaycast = new RaycastResult { gameObject = over } };
            ExecuteEvents.Execute(target, data, functor);
        }
    }
}
