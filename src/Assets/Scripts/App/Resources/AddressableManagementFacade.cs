/*
 * Gives callers one entry point for Addressables by routing loads to the load controller and
 * instantiations to the instantiate controller. Each controller keeps its own handle cache, so the
 * same AssetReference can hold a loaded handle and an instantiated handle at once. The async
 * methods only await the controller's task, so results and exceptions pass through unchanged.
 * Releasing a reference clears it from both caches, while a GameObject is released through the
 * controller that matches how it was obtained.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Assets.Scripts.App.Resources
{
    /// <summary>
    /// Declares the combined load, instantiate and release operations that
    /// AddressableManagementFacade implements.
    /// </summary>
    public interface IAddressableManagementFacade
    {
        public Task<AssetReferenceAsyncOperationResult<TValue>> LoadAssetAsyncSafety<TValue>(
            AssetReference assetReference);
        
        public Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(
            AssetReference assetReference);

        /// <summary>
        /// Parent defaults to null and is passed on unchanged; like the other overload, a cached
        /// handle returns the earlier instance and ignores these arguments.
        /// </summary>
        public Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(
            AssetReference assetReference,
            Vector3 position,
            Quaternion rotation,
            Transform parent = null);
        
        public Task<AssetReferenceAsyncOperationResult<TValue>> LoadByKeyAsyncSafety<TValue>(string assetKey);
        
        public void ReleaseAssetReference<TValue>(AssetReference assetReference);
        
        public void ReleaseAddressableAsset(GameObject asset);
        
        public void ReleaseAddressableInstance(GameObject instance);
    }
    
    public class AddressableManagementFacade : IAddressableManagementFacade
    {
        private readonly IAddressableLoadAsyncOperationSafetyController _loadSafetyController;
        private readonly IAddressableInstantiateAsyncSafetyOperationController _instantiateSafetyController;
        
        public AddressableManagementFacade(
            IAddressableLoadAsyncOperationSafetyController loadSafetyController,
            IAddressableInstantiateAsyncSafetyOperationController instantiateSafetyController)
        {
            _loadSafetyController = loadSafetyController;
            _instantiateSafetyController = instantiateSafetyController;
        }

        public async Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(
            AssetReference assetReference)
        {
            return await _instantiateSafetyController.InstantiateAsyncSafety(assetReference);
        }

        public async Task<AssetReferenceAsyncOperationResult<GameObject>> InstantiateAsyncSafety(
            AssetReference assetReference,
            Vector3 position,
            Quaternion rotation,
            Transform parent = null)
        {
            return await _instantiateSafetyController.InstantiateAsyncSafety(assetReference, position, rotation,
                parent);
        }
        
        public async Task<AssetReferenceAsyncOperationResult<TValue>> LoadAssetAsyncSafety<TValue>(
            AssetReference assetReference)
        {
            return await _loadSafetyController.LoadAssetAsyncSafety<TValue>(assetReference);
        }

        /// <summary>
        /// For GameObjects obtained by loading; instantiated objects go through
        /// ReleaseAddressableInstance.
        /// </summary>
        public void ReleaseAddressableAsset(GameObject asset)
        {
           _loadSafetyController.ReleaseAsset(asset);
        }

        public void ReleaseAddressableInstance(GameObject instance)
        {
            _instantiateSafetyController.ReleaseInstance(instance);
        }

        /// <summary>
        /// Each controller's TryRemove skips a reference it does not hold, so for a reference that
        /// was only loaded, or only instantiated, just that one handle is released.
        /// </summary>
        public void ReleaseAssetReference<TValue>(AssetReference assetReference)
        {
            _instantiateSafetyController.ReleaseAssetReference(assetReference);
            _loadSafetyController.ReleaseAssetReference(assetReference);
        }

        public async Task<AssetReferenceAsyncOperationResult<TValue>> LoadByKeyAsyncSafety<TValue>(string assetKey)
        {
            return await _loadSafetyController.LoadByKeyAsyncSafety<TValue>(assetKey);
        }
    }
}
