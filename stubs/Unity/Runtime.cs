// Stand-in for UnityEngine's runtime services and plain components: Debug, Time, Application,
// PlayerPrefs, Screen, Camera, Canvas, Animator, Sprite, Texture2D, renderers, TextAsset, Gizmos and
// the attributes. No rendering: cameras only map between world and screen points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        private static readonly List<(LogType type, string message)> s_Records = new List<(LogType, string)>();

        static Debug()
        {
            Engine.ResetAll += () => { lock (s_Records) s_Records.Clear(); };
        }

        /// <summary>
        /// Whether each message is also written to the console.
        /// </summary>
        public static bool ToConsole { get; set; } = true;

        /// <summary>
        /// Every message logged since the last Engine.Reset.
        /// </summary>
        public static IReadOnlyList<(LogType type, string message)> Records
        {
            get { lock (s_Records) return s_Records.ToList(); }
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        /// <summary>
        /// The context object is dropped in this stub, unlike Unity, which keeps it with the
        /// message.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            lock (s_Records) s_Records.Add((type, text));
            if (!ToConsole) return;
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.WriteLine(prefix + text);
        }
    }

    public static class Time
    {
        private static float s_FrameTime;
        private static float s_FrameDelta;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float unscaledDelta)
        {
            frameCount++;
            deltaTime = unscaledDelta * timeScale;
            time += deltaTime;
        }

        internal static void BeginFixed()
        {
            s_FrameTime = time;
            s_FrameDelta = deltaTime;
            fixedTime += fixedDeltaTime;
            time = fixedTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixed()
        {
            time = s_FrameTime;
            deltaTime = s_FrameDelta;
        }

        internal static void Reset()
        {
            time = deltaTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        /// <summary>
        /// This is a fixed true in this stub, unlike Unity, where it is false in the editor outside
        /// Play mode.
        /// </summary>
        public static bool isPlaying => true;

        /// <summary>
        /// Raised by Quit; the host stops its loop.
        /// </summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>
    /// Kept in memory; Save writes FilePath, which the next start reads.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
            ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static PlayerPrefs()
        {
            Engine.ResetAll += () => s_Values = null;
        }

        public static string FilePath
        {
            get => s_FilePath;
            set
            {
                s_FilePath = value;
                s_Values = null;
            }
        }

        private static Dictionary<string, object> Values => s_Values ??= Read();

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        /// <summary>
        /// One line a key: key, type letter and value, tab-separated.
        /// </summary>
        public static void Save()
        {
            IEnumerable<string> lines = Values.Select(pair => string.Join("\t", Escape(pair.Key),
                pair.Value is int ? "i" : pair.Value is float ? "f" : "s",
                Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));
            File.WriteAllLines(s_FilePath, lines);
        }

        private static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(s_FilePath)) return values;
            foreach (string line in File.ReadAllLines(s_FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string text = Unescape(parts[2]);
                values[Unescape(parts[0])] = parts[1] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                    : parts[1] == "f" ? float.Parse(text, CultureInfo.InvariantCulture)
                    : (object)text;
            }
            return values;
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        private static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// The host sets the size and the resolutions offered.
    /// </summary>
    public static class Screen
    {
        static Screen()
        {
            Engine.ResetAll += Reset;
            Reset();
        }

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get; set; }
        public static Resolution[] resolutions { get; set; }

        /// <summary>
        /// Screen-space canvases follow the new size.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Width and height change at once in this stub, unlike Unity, which applies a new
            // resolution only after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            foreach (Canvas canvas in Engine.LiveComponents<Canvas>().Where(c => c.renderMode != RenderMode.WorldSpace))
            {
                canvas.FitScreen();
            }
        }

        private static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = true;
            currentResolution = new Resolution { width = 1920, height = 1080 };
            resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        }
    }

    /// <summary>
    /// Orthographic only: maps between world and screen points over the whole screen.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The first enabled camera on an active object.
        /// </summary>
        public static Camera main => Engine.LiveComponents<Camera>().FirstOrDefault(c => c.enabled && !c.m_Destroyed);

        /// <summary>
        /// Only the camera's position is used here; its rotation is ignored, unlike Unity. The z
        /// result is the plain z offset, not a distance along the camera's view.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            float viewHeight = m_OrthographicSize * 2f;
            return new Vector3(
                (offset.x / (viewHeight * aspect) + 0.5f) * Screen.width,
                (offset.y / viewHeight + 0.5f) * Screen.height,
                offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float viewHeight = m_OrthographicSize * 2f;
            Vector3 cam = transform.position;
            return new Vector3(
                cam.x + (position.x / Screen.width - 0.5f) * viewHeight * aspect,
                cam.y + (position.y / Screen.height - 0.5f) * viewHeight,
                cam.z + position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
            => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get; set; }

        /// <summary>
        /// A screen-space canvas covers the screen: its centre in the middle, its size the screen's.
        /// </summary>
        internal void FitScreen()
        {
            if (!(transform is RectTransform rect)) return;
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>
    /// Records the state played and its speed; every clip lasts one second.
    /// </summary>
    public class Animator : Behaviour
    {
        private float m_StateStart;

        public float speed { get; set; } = 1f;

        /// <summary>
        /// The state last played.
        /// </summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        /// <summary>
        /// Replaying the current state keeps its time unless a normalizedTime is given.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == CurrentState && float.IsNegativeInfinity(normalizedTime)) return;
            CurrentState = stateName;
            m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { normalizedTime = (Time.time - m_StateStart) * speed };
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        private Rect m_Rect;
        private float m_PixelsPerUnit;

        public Texture2D texture { get; private set; }

        public Rect rect => m_Rect;

        /// <summary>
        /// Centred on its object; its size is the rect in world units.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f));

        /// <summary>
        /// Pivot is ignored in this stub, so bounds stay centred, unlike Unity, where a pivot away
        /// from the centre shifts the sprite's bounds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, m_Rect = rect, m_PixelsPerUnit = pixelsPerUnit };
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null) return base.bounds;
                Vector3 size = Vector3.Scale(m_Sprite.bounds.size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
        }
    }

    /// <summary>
    /// A 3D collider: the game only asks for its bounds, which here is its position.
    /// </summary>
    public class Collider : Component
    {
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    /// <summary>
    /// Nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    /// <summary>
    /// AddComponent adds the named components first where they are missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    /// <summary>
    /// Lower orders wake first when a scene is built.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) { this.order = order; }

        public int order { get; }
    }
}
