/*
 * Instantiates Addressable prefabs through the per-AssetReference handle cache inherited from
 * AddressableAsyncOperationController. Both InstantiateAsyncSafety overloads give
 * RunAsyncOperationSafety a factory that calls InstantiateAsync, and that factory runs only when
 * no valid handle is cached. A repeated request for the same reference therefore gets back the
 * GameObject that the cached handle already produced. ReleaseInstance releases one GameObject
 * without touching the cache, while the inherited ReleaseAssetReference removes and releases the
 * cached handle.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using System;
using Cysharp.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;
using VContainer;

namespace Assets.Scripts.App.Resources
{
    public interface IAddressableInstantiateAsyncSafetyOperationController
    {
        public Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(AssetReference assetReference);

        public Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(
            AssetReference assetReference,
            Vector3 position,
            Quaternion rotation,
            Transform parent);
        
        public void ReleaseInstance(GameObject instance);
        
        public void ReleaseAssetReference(AssetReference assetReference);
    }
    
    internal class AddressableInstantiateAsyncSafetyOperationController : AddressableAsyncOperationController,
        IAddressableInstantiateAsyncSafetyOperationController
    {
        private readonly IObjectResolver _container;

        public AddressableInstantiateAsyncSafetyOperationController(IObjectResolver objectResolver)
        {
            _container = objectResolver;
        }

        public Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(AssetReference assetReference) 
            => RunAsyncOperationSafety<GameObject>(assetReference, () => GetAsyncOperationHandle(assetReference));
        
        /// <summary>
        /// Position, rotation and parent take effect only when this call starts the operation; with
        /// a cached handle they are ignored and the existing instance is returned as is.
        /// </summary>
        public Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(
            AssetReference assetReference,
            Vector3 position,
            Quaternion rotation,
            Transform parent) 
            => RunAsyncOperationSafety<GameObject>(assetReference, () =>
                GetAsyncOperationHandle(assetReference, position, rotation, parent));

        public void ReleaseInstance(GameObject instance)
        {
            // Unity's equality also treats a destroyed object as null, so that case is logged with
            // the stack trace rather than passed to Addressables.
            if (instance == null)
            {
                Debug.LogError("Fauled to release instance. StackTrace: " + Environment.StackTrace);
                return;
            }

            Addressables.Release(instance);
        }
        
        private AsyncOperationHandle GetAsyncOperationHandle(AssetReference assetReference)
        {
            return assetReference.InstantiateAsync();
        }
        
        private AsyncOperationHandle GetAsyncOperationHandle(
            AssetReference assetReference,
            Vector3 position,
            Quaternion rotation,
            Transform parent)
        {
            return assetReference.InstantiateAsync(position, rotation, parent);
        }
    }
}
