// Stand-in for Unity's Input System: actions with bindings to control paths ("<Keyboard>/space",
// "<Mouse>/leftButton", 2D-vector composites), and the host's calls that press and release controls
// and move the mouse. Each enabled action bound to a control fires when it changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public class InputActionMap
    {
        private readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name) { this.name = name; }

        public string name { get; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding);
            m_Actions.Add(action);
            return action;
        }

        public void Enable() => m_Actions.ForEach(a => a.Enable());

        public void Disable() => m_Actions.ForEach(a => a.Disable());
    }

    public class InputAction
    {
        private readonly List<string> m_Bindings = new List<string>();
        private readonly List<Dictionary<string, string>> m_Composites = new List<Dictionary<string, string>>();
        private Vector2 m_Vector;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) m_Bindings.Add(binding);
        }

        public string name { get; }
        /// <summary>
        /// The type is stored, but nothing in this stub reads it, so every action gets the same
        /// performed and canceled calls from OnControlChanged. In Unity, the type decides which
        /// callbacks fire and when, and a started callback also exists, which this stub lacks.
        /// </summary>
        public InputActionType type { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputSystem.s_Enabled.Add(this);
        }

        /// <summary>
        /// As in Unity, an action in progress (a held button, a non-zero vector) is canceled first,
        /// with the default value.
        /// </summary>
        public void Disable()
        {
            bool held = m_Vector != Vector2.zero || m_Bindings.Any(InputSystem.IsHeld);
            m_Vector = Vector2.zero;
            if (enabled && held) Raise(canceled, null);
            enabled = false;
            InputSystem.s_Enabled.Remove(this);
        }

        /// <summary>
        /// Only "2DVector", with the parts Up, Down, Left and Right.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var parts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            m_Composites.Add(parts);
            return new CompositeSyntax(parts);
        }

        internal void OnControlChanged(string path, bool pressed)
        {
            // A binding matches only the same path text, ignoring case. Unity's path matching also
            // understands wildcards and other forms of a path.
            if (m_Bindings.Any(b => Same(b, path)))
            {
                Raise(pressed ? performed : canceled, pressed ? 1f : 0f);
            }
            if (!m_Composites.Any(c => c.Values.Any(p => Same(p, path)))) return;
            Vector2 vector = m_Composites.Select(Read).FirstOrDefault(v => v != Vector2.zero);
            if (vector == m_Vector) return;
            m_Vector = vector;
            Raise(vector == Vector2.zero ? canceled : performed, vector);
        }

        private static Vector2 Read(Dictionary<string, string> parts)
        {
            float Held(string part) => parts.TryGetValue(part, out string p) && InputSystem.IsHeld(p) ? 1f : 0f;
            return new Vector2(Held("Right") - Held("Left"), Held("Up") - Held("Down")).normalized;
        }

        private void Raise(Action<CallbackContext> handlers, object value) => handlers?.Invoke(new CallbackContext(value));

        internal static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public struct CallbackContext
        {
            private readonly object m_Value;

            internal CallbackContext(object value)
            {
                m_Value = value;
            }

            /// <summary>
            /// A value of another type, or no value (as in the cancel raised by Disable), gives the
            /// default here. Unity throws InvalidOperationException when the requested type does
            /// not fit the control.
            /// </summary>
            public TValue ReadValue<TValue>() where TValue : struct => m_Value is TValue value ? value : default;
        }

        public struct CompositeSyntax
        {
            private readonly Dictionary<string, string> m_Parts;

            internal CompositeSyntax(Dictionary<string, string> parts) { m_Parts = parts; }

            public CompositeSyntax With(string name, string binding)
            {
                m_Parts[name] = binding;
                return this;
            }
        }
    }

    /// <summary>
    /// What the host calls to press and release controls by path and to move the mouse.
    /// </summary>
    public static class InputSystem
    {
        internal static readonly List<InputAction> s_Enabled = new List<InputAction>();
        private static readonly HashSet<string> s_Held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static InputSystem()
        {
            Engine.ResetAll += () =>
            {
                s_Enabled.Clear();
                s_Held.Clear();
                Mouse.current.position.m_Value = Vector2.zero;
            };
        }

        public static void Press(string controlPath)
        {
            if (s_Held.Add(controlPath)) Notify(controlPath, true);
        }

        public static void Release(string controlPath)
        {
            if (s_Held.Remove(controlPath)) Notify(controlPath, false);
        }

        /// <summary>
        /// Only the stored position changes, and no action is notified. In Unity, actions bound to
        /// the mouse position react to the move.
        /// </summary>
        public static void MoveMouse(Vector2 position) => Mouse.current.position.m_Value = position;

        internal static bool IsHeld(string controlPath) => s_Held.Contains(controlPath);

        private static void Notify(string path, bool pressed)
        {
            foreach (InputAction action in s_Enabled.ToList()) action.OnControlChanged(path, pressed);
        }
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; } = new ButtonControl("<Mouse>/leftButton");
        public Vector2Control position { get; } = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        private readonly string m_Path;

        internal ButtonControl(string path) { m_Path = path; }

        public bool isPressed => InputSystem.IsHeld(m_Path);
    }

    public class Vector2Control
    {
        internal Vector2 m_Value;

        public Vector2 ReadValue() => m_Value;
    }
}
