// Stand-in for the Unity engine's player loop: the lifecycle of scene objects, the frame loop a host
// drives one frame at a time, coroutines, Instantiate's cloning, prefabs and scenes built in code.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host calls: build prefabs and scenes, register scenes, advance frames, reset the world.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static readonly List<Component> s_PendingWake = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly LoopContext s_Context = new LoopContext();
        private static int s_Hold;
        private static int s_PrefabDepth;
        private static string s_PendingScene;
        private static AsyncOperation s_PendingOperation;

        internal static event Action ResetAll;

        internal static bool BuildingPrefab => s_PrefabDepth > 0;

        /// <summary>
        /// Name of the scene that stands now.
        /// </summary>
        public static string ActiveScene { get; private set; } = "";

        /// <summary>
        /// Builds a prefab: every GameObject made inside belongs to no scene and runs no lifecycle.
        /// </summary>
        public static GameObject Prefab(string name, Action<GameObject> build, params Type[] components)
        {
            s_PrefabDepth++;
            try
            {
                var root = new GameObject(name, components);
                build?.Invoke(root);
                return root;
            }
            finally
            {
                s_PrefabDepth--;
            }
        }

        /// <summary>
        /// Builds scene objects as a scene file would: Awake and OnEnable wait until the build is
        /// done, then run with the earliest execution order (LifetimeScopes) first.
        /// </summary>
        public static void BuildScene(Action build)
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_Hold++;
            try
            {
                build();
            }
            finally
            {
                s_Hold--;
            }
            if (s_Hold > 0) return;
            List<Component> pending = s_PendingWake
                .OrderBy(c => c.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0)
                .ToList();
            s_PendingWake.Clear();
            foreach (Component c in pending)
            {
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) Wake(c);
            }
        }

        public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

        /// <summary>
        /// Empties the world: objects, scenes, time, input, assets, tables, records and prefs in memory.
        /// </summary>
        public static void Reset()
        {
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_PendingWake.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Scenes.Clear();
            s_Hold = 0;
            s_PrefabDepth = 0;
            s_PendingScene = null;
            s_PendingOperation = null;
            ActiveScene = "";
            s_Context.Clear();
            Time.Reset();
            ResetAll?.Invoke();
            SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        /// <summary>
        /// One frame: Start, fixed steps with physics, Update, coroutines, LateUpdate, async
        /// continuations, destroys at the end of the frame, then a pending scene load.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            Time.Advance(deltaTime);
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
                Time.EndFixed();
            }
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            ResourceManagement.ResourceManager.Update();
            // Await continuations run after LateUpdate in this stub; Unity's player loop runs its
            // synchronization context's queued work in the update phase, before LateUpdate.
            s_Context.Drain();
            ProcessDestroys();
            LoadPendingScene();
        }

        /// <summary>
        /// Runs frames at 60 a second of game time until the given seconds have passed.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 1e-4f);
            for (int i = 0; i < frames; i++) Step();
        }

        internal static IEnumerable<GameObject> LiveObjects() => s_Objects.ToList();

        internal static IEnumerable<T> LiveComponents<T>() where T : Component
            => LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>());

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static bool IsKept(GameObject go) => go.transform.root.gameObject.m_DontDestroyOnLoad;

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            s_PendingScene = name;
            s_PendingOperation = operation;
        }

        internal static bool HasScene(string name) => s_Scenes.ContainsKey(name);

        private static void LoadPendingScene()
        {
            if (s_PendingScene == null) return;
            string name = s_PendingScene;
            AsyncOperation operation = s_PendingOperation;
            s_PendingScene = null;
            s_PendingOperation = null;
            foreach (GameObject go in s_Objects.ToList())
            {
                if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad && !go.m_Destroyed) DestroyNow(go);
            }
            ActiveScene = name;
            BuildScene(s_Scenes[name]);
            SceneManager.RaiseLoaded(name);
            operation?.Complete();
            s_Context.Drain();
        }

        internal static Component CreateComponent(Type type) => (Component)CreateComponentLike(type);

        internal static Object CreateComponentLike(Type type) => (Object)Activator.CreateInstance(type, true);

        internal static void OnComponentAdded(Component c)
        {
            GameObject go = c.m_GameObject;
            if (go.m_IsAsset || !go.activeInHierarchy) return;
            if (s_Hold > 0) s_PendingWake.Add(c);
            else Wake(c);
        }

        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Enable(mb);
        }

        private static void Enable(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled) return;
            mb.m_EnableCalled = true;
            Send(mb, "OnEnable");
            if (!mb.m_Started && !s_StartQueue.Contains(mb)) s_StartQueue.Add(mb);
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mb) || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.enabled) Enable(mb);
            else Disable(mb);
        }

        /// <summary>
        /// Runs Awake, OnEnable and OnDisable for the objects under go whose activeInHierarchy changed.
        /// </summary>
        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_IsAsset || go.m_Destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject node in SelfAndActiveChildren(go))
            {
                foreach (Component c in node.m_Components.ToList())
                {
                    if (now)
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken) Wake(c);
                        else if (s_Hold > 0) s_PendingWake.Add(c);
                        else Wake(c);
                    }
                    else if (c is MonoBehaviour mb && mb.m_Awoken)
                    {
                        StopCoroutines(mb);
                        Disable(mb);
                    }
                }
            }
        }

        private static IEnumerable<GameObject> SelfAndActiveChildren(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToList())
            {
                if (!child.m_GameObject.m_ActiveSelf) continue;
                foreach (GameObject node in SelfAndActiveChildren(child.m_GameObject)) yield return node;
            }
        }

        private static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour mb = s_StartQueue[0];
                s_StartQueue.RemoveAt(0);
                if (mb.m_Started || !mb.isActiveAndEnabled || !mb.m_EnableCalled) continue;
                mb.m_Started = true;
                Send(mb, "Start");
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToList())
            {
                if (mb.m_Started && mb.m_EnableCalled && mb.isActiveAndEnabled) Send(mb, message);
            }
        }

        /// <summary>
        /// Sends a message to every woken MonoBehaviour on the object, enabled or not, as Unity does
        /// with trigger messages.
        /// </summary>
        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.m_Awoken && !mb.m_Destroyed) Send(mb, message, argument);
            }
        }

        internal static void SendToHierarchy(Transform t, string message)
        {
            foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb.m_Awoken && !mb.m_Destroyed) Send(mb, message);
            }
            foreach (Transform child in t.m_Children.ToList()) SendToHierarchy(child, message);
        }

        /// <summary>
        /// Message methods of any access are found through the class hierarchy; an exception is
        /// logged and the loop goes on.
        /// </summary>
        private static void Send(MonoBehaviour mb, string message, params object[] arguments)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, arguments.Length);
            if (method == null) return;
            try
            {
                // A message method that returns IEnumerator, such as IEnumerator Start(), only
                // builds its iterator here, which is discarded, so its body never runs; Unity
                // starts such a method as a coroutine.
                method.Invoke(mb, arguments.Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message, int parameterCount)
        {
            if (s_Messages.TryGetValue((type, message), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(AllInstance).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == parameterCount);
            }
            s_Messages[(type, message)] = found;
            return found;
        }

        internal static void AddCoroutine(Coroutine coroutine) => s_Coroutines.Add(coroutine);

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Owner == owner) c.m_Done = true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToList())
            {
                if (!c.m_Done && c.IsReady()) c.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                if (obj.m_Destroyed) continue;
                // A queued Transform destroys its whole GameObject in this stub; Unity refuses to
                // destroy a Transform component and logs an error instead.
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Transform t) DestroyNow(t.gameObject);
                else if (obj is Component c) DestroyComponent(c);
                else obj.m_Destroyed = true;
            }
        }

        private static void DestroyNow(GameObject root)
        {
            List<GameObject> nodes = AllUnder(root).ToList();
            foreach (GameObject node in nodes)
            {
                foreach (MonoBehaviour mb in node.m_Components.OfType<MonoBehaviour>())
                {
                    StopCoroutines(mb);
                    Disable(mb);
                }
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.m_Components.ToList()) DestroyComponent(c);
                node.m_Destroyed = true;
                s_Objects.Remove(node);
            }
            root.transform.Attach(null);
        }

        private static IEnumerable<GameObject> AllUnder(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToList())
            {
                foreach (GameObject node in AllUnder(child.m_GameObject)) yield return node;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                Disable(mb);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            if (!(c is Transform)) c.m_GameObject.m_Components.Remove(c);
        }

        /// <summary>
        /// Clones as Unity does: a new instance of each component, its serialized fields copied by
        /// value, references inside the cloned hierarchy pointed at the clones.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject)
            {
                Object copy = CreateComponentLike(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneNode(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.Attach(parent);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (parent == null && !position.HasValue && !source.m_IsAsset)
            {
                root.transform.position = source.transform.position;
            }
            root.SetActive(source.m_ActiveSelf);
            return map[original];
        }

        private static GameObject CloneNode(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform, BuildingPrefab) { layer = source.layer };
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.m_Components.Where(c => !(c is Transform) && !c.m_Destroyed))
            {
                Component copy = CreateComponent(c.GetType());
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childClone = CloneNode(child.m_GameObject, map);
                childClone.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
                childClone.transform.Attach(clone.transform);
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is GameObject) return;
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(AllInstance))
                {
                    if (IsSerialized(field)) field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsNotSerialized) return false;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) return false;
            return IsSerializable(field.FieldType);
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if (type.IsValueType && type.Assembly == typeof(Engine).Assembly) return true;
            return !type.IsAbstract && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type) && type.IsSerializable;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    // A null field stays null in the clone here; Unity's serializer gives a null
                    // field of a plain [Serializable] class type a new default instance when it
                    // clones.
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object clone) ? clone : obj;
                case string _:
                    return value;
                case Array array:
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || (type.IsValueType && type.Assembly == typeof(Engine).Assembly)) return value;
            object target = type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, target, map);
            return target;
        }

        /// <summary>
        /// Runs await continuations on the loop's thread, inside the frame, as Unity's context does.
        /// </summary>
        private sealed class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            public void Clear() => m_Queue.Clear();

            public void Drain()
            {
                // Callbacks posted while draining join the same queue and run in this same drain,
                // up to the cap; Unity's context runs only the work queued before it began and
                // leaves later posts for the next frame.
                for (int i = 0; i < 100000 && m_Queue.TryDequeue(out (SendOrPostCallback callback, object state) item); i++)
                {
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal bool m_Done;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private float m_ResumeTime;
        private int m_ResumeFrame;
        private Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool IsReady()
        {
            if (m_WaitFor != null) return m_WaitFor.m_Done;
            return Time.frameCount >= m_ResumeFrame && Time.time >= m_ResumeTime - 1e-5f;
        }

        internal void Advance()
        {
            m_WaitFor = null;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_Done = true;
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) m_Done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                // Any other yielded value, such as null, an AsyncOperation or WaitForEndOfFrame,
                // waits exactly one frame here; Unity waits for an AsyncOperation to finish and
                // resumes after WaitForEndOfFrame late in the same frame.
                m_ResumeFrame = Time.frameCount + 1;
                m_ResumeTime = current is WaitForSeconds wait ? Time.time + wait.m_Seconds : float.MinValue;
                m_WaitFor = current as Coroutine;
                return;
            }
        }
    }
}
