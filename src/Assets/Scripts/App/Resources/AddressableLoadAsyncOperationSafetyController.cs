/*
 * Loads Addressable assets, either from an AssetReference or from a string key, through the handle
 * cache inherited from AddressableAsyncOperationController. Loads by key are mapped to one
 * AssetReference per key, so they share that cache too. ReleaseAsset releases a loaded GameObject,
 * and ReleaseAssetReference drops the cached handle.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Assets.Scripts.App.Resources
{
    public interface IAddressableLoadAsyncOperationSafetyController
    {
        public Task<AssetReferenceAsyncOperationResult<TValue>> LoadAssetAsyncSafety<TValue>(
            AssetReference assetReference);

        public void ReleaseAsset(GameObject asset);
        
        public void ReleaseAssetReference(AssetReference assetReference);
        
        public Task<AssetReferenceAsyncOperationResult<TValue>> LoadByKeyAsyncSafety<TValue>(string assetKey);
    }

    internal class AddressableLoadAsyncOperationSafetyController : AddressableAsyncOperationController,
        IAddressableLoadAsyncOperationSafetyController
    {
        private readonly ConcurrentDictionary<string, AssetReference> _keyReferences = new();

        /// <summary>
        /// The cached handle is shared whatever TValue is, so loading one reference as GameObject
        /// and then as Sprite returns the GameObject handle, and the cast in ReturnResult throws.
        /// </summary>
        public Task<AssetReferenceAsyncOperationResult<TValue>> LoadAssetAsyncSafety<TValue>(
            AssetReference assetReference) 
            => RunAsyncOperationSafety<TValue>(assetReference, () => GetAsyncOperationHandle<TValue>(assetReference));
        
        /// <summary>
        /// A null asset is logged with the stack trace and ignored.
        /// </summary>
        public void ReleaseAsset(GameObject asset)
        {
            if (asset == null)
            {
                Debug.LogError("Try remove a null asset. StackTrace: " + Environment.StackTrace);
                return;
            }

            Addressables.Release(asset);
        }
        
        private AsyncOperationHandle GetAsyncOperationHandle<TValue>(AssetReference assetReference)
        {
            return assetReference.LoadAssetAsync<TValue>();
        }
        
        /// <summary>
        /// The key is wrapped in an AssetReference only to serve as the cache key, one per key so
        /// that repeated calls find the cached handle; the load itself runs on the string key.
        /// </summary>
        public Task<AssetReferenceAsyncOperationResult<TValue>> LoadByKeyAsyncSafety<TValue>(string assetKey)
        {
            // Concurrent first calls for one key get the same stored AssetReference from GetOrAdd.
            AssetReference assetReference = _keyReferences.GetOrAdd(assetKey, key => new AssetReference(key));
            return RunAsyncOperationSafety<TValue>(assetReference, () => GetAsyncOperationHandleByKey<TValue>(assetKey));
        }

        private AsyncOperationHandle GetAsyncOperationHandleByKey<TValue>(string assetKey)
        {
            // Logged only when a new load starts; a request answered from the cache does not reach
            // this method.
            Debug.Log("load '" + assetKey + "'");
            return Addressables.LoadAssetAsync<TValue>(assetKey);
        }
    }
}
