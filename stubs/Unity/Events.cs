// Stand-in for UnityEngine.Events (UnityEvent with persistent and runtime listeners) and the editor's
// UnityEventTools, which a host uses to wire persistent listeners as a scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// A listener saved with the object: a target and a method name; cloning points it at the clone.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;

        internal void Invoke(object[] arguments)
        {
            if (m_Target == null) return;
            // The method is chosen by name and parameter count alone (the overload with the most
            // parameters that fits), and it gets that many leading event arguments. Unity instead
            // resolves a persistent call by the argument type and mode it recorded.
            MethodInfo method = m_Target.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == m_MethodName)
                .OrderByDescending(m => m.GetParameters().Length)
                .FirstOrDefault(m => m.GetParameters().Length <= arguments.Length);
            method?.Invoke(m_Target, arguments.Take(method.GetParameters().Length).ToArray());
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        protected void InvokeAll(params object[] arguments)
        {
            try
            {
                foreach (PersistentCall call in m_PersistentCalls.ToList()) call.Invoke(arguments);
                foreach (Delegate call in m_Calls.ToList()) call.DynamicInvoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}

namespace UnityEditor.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        /// <summary>
        /// The action's target must be a UnityEngine.Object, as in the editor.
        /// </summary>
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) => Add(unityEvent, call);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => Add(unityEvent, call);

        private static void Add(UnityEventBase unityEvent, Delegate call)
        {
            // Only the target and method name are recorded. The editor also stores the listener
            // mode and argument type.
            unityEvent.m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_MethodName = call.Method.Name });
        }
    }
}
