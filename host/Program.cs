using System;
using System.Globalization;
using System.IO;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The start: builds the App scene, loads MainMenu and runs the frame loop at 60 frames a second
    /// of game time, driven by commands typed one a line. The end of input stops it.
    /// </summary>
    public static class Program
    {
        private const string Commands =
            "commands: press KEY | release KEY | tap KEY | mouse X Y | click NAME | wait SECONDS | show | quit";

        private static int s_SoundsShown;
        private static DateTime s_PrefsWritten;

        public static void Main(string[] args)
        {
            Engine.Reset();
            bool quit = false;
            Application.quitting += () => quit = true;
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"Scene '{scene.name}' loaded");
            s_PrefsWritten = File.GetLastWriteTimeUtc(PlayerPrefs.FilePath);
            GameScenes.BuildApp();
            GameScenes.RegisterScenes();
            SceneManager.LoadScene(GameScenes.MainMenuScene);
            Frame();
            Frame();

            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                Console.WriteLine("> " + string.Join(" ", words));
                quit = !Run(words);
            }
        }

        /// <summary>
        /// False once the command asks to stop.
        /// </summary>
        private static bool Run(string[] words)
        {
            string argument = words.Length > 1 ? words[1] : null;
            switch (words[0].ToLowerInvariant())
            {
                case "press" when argument != null:
                    InputSystem.Press(ControlPath(argument));
                    break;
                case "release" when argument != null:
                    InputSystem.Release(ControlPath(argument));
                    break;
                case "tap" when argument != null:
                    InputSystem.Press(ControlPath(argument));
                    Frame();
                    InputSystem.Release(ControlPath(argument));
                    Frame();
                    break;
                case "mouse" when words.Length > 2:
                    InputSystem.MoveMouse(new Vector2(Number(words[1]), Number(words[2])));
                    break;
                case "click" when argument != null:
                    Click(argument);
                    break;
                case "wait" when argument != null:
                    int frames = (int)Math.Ceiling(Number(argument) * 60f);
                    for (int i = 0; i < frames; i++) Frame();
                    break;
                case "show":
                    foreach (Transform t in Object.FindObjectsByType<Transform>(FindObjectsSortMode.None).Where(t => t.parent == null))
                    {
                        Show(t, "");
                    }
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine(Commands);
                    break;
            }
            return true;
        }

        /// <summary>
        /// LeftButton is the mouse's; any other name is a key, as the Input System names it.
        /// </summary>
        private static string ControlPath(string name)
            => name.Equals("LeftButton", StringComparison.OrdinalIgnoreCase) ? "<Mouse>/leftButton" : "<Keyboard>/" + name;

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static void Click(string name)
        {
            GameObject target = GameObject.Find(name);
            var eventData = new PointerEventData(null) { position = Mouse.current.position.ReadValue() };
            if (target == null || !ExecuteEvents.Execute(target, eventData, ExecuteEvents.pointerClickHandler))
            {
                Console.WriteLine($"No active button named '{name}'");
            }
        }

        private static void Show(Transform t, string indent)
        {
            if (!t.gameObject.activeInHierarchy) return;
            Console.WriteLine($"{indent}{t.gameObject.name} {t.position}");
            foreach (Transform child in t) Show(child, indent + "  ");
        }

        /// <summary>
        /// One frame, then what the sound device played and whether the prefs were saved.
        /// </summary>
        private static void Frame()
        {
            Engine.Step();
            var sounds = RuntimeManager.Log;
            for (; s_SoundsShown < sounds.Count; s_SoundsShown++) Console.WriteLine("FMOD: " + sounds[s_SoundsShown]);
            DateTime written = File.GetLastWriteTimeUtc(PlayerPrefs.FilePath);
            if (written == s_PrefsWritten) return;
            s_PrefsWritten = written;
            Console.WriteLine("PlayerPrefs saved: " + string.Join(", ", File.ReadAllLines(PlayerPrefs.FilePath).Select(l => l.Replace('\t', ' '))));
        }
    }
}
