/*
 * Carries the outcome of a load or instantiate: the asset, its AsyncOperationStatus and an
 * optional exception.
 */
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Assets.Scripts.App.Resources
{
    public struct AssetReferenceAsyncOperationResult<TValue>
    {
        /// <summary>
        /// Derived from Status alone; check it before reading Asset.
        /// </summary>
        public bool Succeeded => Status == AsyncOperationStatus.Succeeded;

        public TValue Asset;
        public AsyncOperationStatus Status;
        public Exception Exception;

        public AssetReferenceAsyncOperationResult(TValue asset)
        {
            Asset = asset;
            Status = AsyncOperationStatus.Succeeded;
            Exception = null;
        }

        /// <summary>
        /// A failure with no cause: Asset is default, which is null for GameObject, and Exception
        /// is null; FromException keeps the exception.
        /// </summary>
        public static AssetReferenceAsyncOperationResult<TValue> Failed => new()
        {
            Status = AsyncOperationStatus.Failed,
            Exception = null,
            Asset = default(TValue),
        };
        
        public static AssetReferenceAsyncOperationResult<TValue> FromException(Exception ex) => new()
        {
            Status = AsyncOperationStatus.Failed,
            Exception = ex,
            Asset = default(TValue),
        };
    }
}
