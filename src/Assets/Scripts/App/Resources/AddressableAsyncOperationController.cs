/*
 * Caches one Addressables operation handle per AssetReference so repeated requests for the same
 * reference share it instead of starting new operations. Subclasses call RunAsyncOperationSafety
 * with a factory that starts the operation; the factory runs only when no valid handle is cached,
 * and the new handle is then stored and awaited. ReturnResult turns a finished handle into an
 * AssetReferenceAsyncOperationResult. ReleaseAssetReference removes the cache entry and releases
 * its handle, which is also how failed loads leave the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Object = UnityEngine.Object;

namespace Assets.Scripts.App.Resources
{
    internal class AddressableAsyncOperationController : IAddressableAsyncOperationController
    {
        /// <summary>
        /// An entry lives until ReleaseAssetReference removes it or a lookup finds its handle
        /// invalid.
        /// </summary>
        protected ConcurrentDictionary<AssetReference, AsyncOperationHandle> OperationHandlers { get; } = new();

        protected async Task<AssetReferenceAsyncOperationResult<TValue>> RunAsyncOperationSafety<TValue>(
            AssetReference assetReference,
            Func<AsyncOperationHandle> runOperation)
        {
            if (OperationHandlers.TryGetValue(assetReference, out AsyncOperationHandle operationHandle))
            {
                // A handle released elsewhere is invalid, so its stale entry is dropped and a new
                // operation starts below.
                if (operationHandle.IsValid() == false)
                {
                    OperationHandlers.TryRemove(assetReference, out _);
                }
                else
                {
                    if (operationHandle.IsDone)
                    {
                        return ReturnResult<TValue>(assetReference, operationHandle);
                    }
                    // A second caller arriving while the first load is still running waits on the
                    // same handle. A failed load is released by the first caller, so an invalid
                    // handle here means Failed.
                    await operationHandle;
                    return operationHandle.IsValid()
                        ? ReturnResult<TValue>(assetReference, operationHandle)
                        : AssetReferenceAsyncOperationResult<TValue>.Failed;
                }
            }
            
            AsyncOperationHandle operation = runOperation();
            OperationHandlers.TryAdd(assetReference, operation);
            await operation;
                
            if (operation.Status == AsyncOperationStatus.Failed)
            {
                Debug.LogError($"Failed to load asset: {assetReference}. Remove it.");
                // Removing the entry lets the next request for this reference retry with a fresh
                // operation.
                ReleaseAssetReference(assetReference);
                return AssetReferenceAsyncOperationResult<TValue>.Failed;
            }

            return ReturnResult<TValue>(assetReference, operation);
        }

        public void ReleaseAssetReference(AssetReference assetReference)
        {
            if (OperationHandlers.TryRemove(assetReference, out AsyncOperationHandle operationHandle))
            {
                Addressables.Release(operationHandle);
            }
        }
        
        protected AssetReferenceAsyncOperationResult<TValue> ReturnResult<TValue>(AssetReference assetReference, AsyncOperationHandle existingOperation)
        {
            if (existingOperation.Status == AsyncOperationStatus.Succeeded)
            {
                // The cast throws if Result is not a TValue, so each request for one reference
                // must use the same type.
                return new AssetReferenceAsyncOperationResult<TValue>((TValue)existingOperation.Result);
            }

            Debug.LogError($"Failed to load asset: {assetReference}");

            return AssetReferenceAsyncOperationResult<TValue>.Failed;
        }

    }
}
