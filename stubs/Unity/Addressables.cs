// Stand-in for Unity's Addressables and ResourceManager: the host registers assets by key (blank
// placeholders for art); loads and instantiations give handles that complete in a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement
{
    /// <summary>
    /// Completes the operations started in earlier frames, once a frame.
    /// </summary>
    internal static class ResourceManager
    {
        private static readonly List<Operation> s_Pending = new List<Operation>();

        static ResourceManager()
        {
            Engine.ResetAll += () => s_Pending.Clear();
        }

        internal static AsyncOperationHandle<T> Start<T>(string name, Func<(bool ok, object result)> work)
        {
            var operation = new Operation(name, work);
            s_Pending.Add(operation);
            return new AsyncOperationHandle<T> { m_Op = operation };
        }

        internal static void Update()
        {
            foreach (Operation operation in s_Pending.Where(o => o.m_Frame < Time.frameCount).ToList())
            {
                s_Pending.Remove(operation);
                operation.Complete();
            }
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    internal sealed class Operation
    {
        internal readonly int m_Frame = Time.frameCount;
        internal readonly string m_Name;
        private readonly Func<(bool ok, object result)> m_Work;
        internal readonly TaskCompletionSource<bool> m_Done = new TaskCompletionSource<bool>();
        internal AsyncOperationStatus m_Status;
        internal object m_Result;
        internal bool m_Released;

        internal Operation(string name, Func<(bool ok, object result)> work)
        {
            m_Name = name;
            m_Work = work;
        }

        internal void Complete()
        {
            (bool ok, object result) = m_Work();
            m_Result = result;
            m_Status = ok ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            m_Done.SetResult(ok);
        }
    }

    public struct AsyncOperationHandle
    {
        internal Operation m_Op;

        public bool IsValid() => m_Op != null && !m_Op.m_Released;
        public bool IsDone => m_Op != null && m_Op.m_Done.Task.IsCompleted;
        public AsyncOperationStatus Status => IsValid() ? m_Op.m_Status : throw Invalid();
        public object Result => IsValid() ? m_Op.m_Result : throw Invalid();
        public Task Task => m_Op.m_Done.Task;

        /// <summary>
        /// Reading the status or result of a released (or never started) handle throws.
        /// </summary>
        internal static Exception Invalid() => new Exception("Attempting to use an invalid operation handle");
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal Operation m_Op;

        public bool IsValid() => m_Op != null && !m_Op.m_Released;
        public bool IsDone => m_Op != null && m_Op.m_Done.Task.IsCompleted;
        public AsyncOperationStatus Status => IsValid() ? m_Op.m_Status : throw AsyncOperationHandle.Invalid();
        public TObject Result => !IsValid() ? throw AsyncOperationHandle.Invalid() : m_Op.m_Result is TObject result ? result : default;

        /// <summary>
        /// Completes with the result, or the default on failure.
        /// </summary>
        public Task<TObject> Task
        {
            get
            {
                Operation op = m_Op;
                return op.m_Done.Task.ContinueWith(_ => op.m_Result is TObject r ? r : default, TaskContinuationOptions.ExecuteSynchronously);
            }
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => new AsyncOperationHandle { m_Op = handle.m_Op };
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement;

    public class AssetReference
    {
        public AssetReference(string guid) { RuntimeKey = guid; }

        public object RuntimeKey { get; }

        public AsyncOperationHandle<TObject> LoadAssetAsync<TObject>() => Addressables.LoadAssetAsync<TObject>(RuntimeKey);

        /// <summary>
        /// instantiateInWorldSpace is ignored here, so the instance is always placed as if it were
        /// false; Addressables honours it and keeps the prefab's world position when true, as
        /// Object.Instantiate does.
        /// </summary>
        public AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null, bool instantiateInWorldSpace = false)
            => Addressables.InstantiateAsync(RuntimeKey, parent);

        public AsyncOperationHandle<GameObject> InstantiateAsync(Vector3 position, Quaternion rotation, Transform parent = null)
            => Addressables.InstantiateAsync(RuntimeKey, position, rotation, parent);

        public override string ToString() => $"[{RuntimeKey}]";
    }

    public static class Addressables
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static readonly List<Operation> s_Operations = new List<Operation>();
        private static readonly HashSet<GameObject> s_Instances = new HashSet<GameObject>();

        static Addressables()
        {
            Engine.ResetAll += () =>
            {
                s_Assets.Clear();
                s_Operations.Clear();
                s_Instances.Clear();
            };
        }

        /// <summary>
        /// What the host calls to make an asset loadable by key.
        /// </summary>
        public static void Register(string key, Object asset) => s_Assets[key] = asset;

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
            => Track(ResourceManager.Start<TObject>($"load {key}", () => Find<TObject>(key, out Object asset) ? (true, asset) : (false, null)));

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null)
            => InstantiateAsync(key, parent, null, null);

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Vector3 position, Quaternion rotation, Transform parent = null)
            => InstantiateAsync(key, parent, position, rotation);

        private static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent, Vector3? position, Quaternion? rotation)
        {
            return Track(ResourceManager.Start<GameObject>($"instantiate {key}", () =>
            {
                if (!Find<GameObject>(key, out Object prefab)) return (false, null);
                var instance = (GameObject)Engine.Clone(prefab, parent, position, rotation);
                s_Instances.Add(instance);
                return (true, instance);
            }));
        }

        /// <summary>
        /// An instance is destroyed; a loaded asset's handles become invalid.
        /// </summary>
        public static void Release<TObject>(TObject obj)
        {
            // Every operation whose result is this object is marked released at once, with no
            // reference counting; Addressables releases one reference and keeps other handles to
            // the same asset valid until all of them are released.
            foreach (Operation op in s_Operations.Where(o => ReferenceEquals(o.m_Result, obj))) op.m_Released = true;
            if (obj is GameObject go && s_Instances.Remove(go)) Object.Destroy(go);
        }

        /// <summary>
        /// The handle becomes invalid; an instantiation's instance is destroyed.
        /// </summary>
        public static void Release(AsyncOperationHandle handle)
        {
            if (!handle.IsValid()) return;
            handle.m_Op.m_Released = true;
            if (handle.m_Op.m_Result is GameObject go && s_Instances.Remove(go)) Object.Destroy(go);
        }

        private static AsyncOperationHandle<T> Track<T>(AsyncOperationHandle<T> handle)
        {
            s_Operations.Add(handle.m_Op);
            return handle;
        }

        private static bool Find<T>(object key, out Object asset)
        {
            if (s_Assets.TryGetValue(key?.ToString() ?? "", out asset) && asset is T) return true;
            Debug.LogError($"InvalidKeyException: No Location found for Key={key} of type {typeof(T).Name}");
            return false;
        }
    }
}
