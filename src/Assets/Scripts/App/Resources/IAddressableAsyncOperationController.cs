/*
 * Declares releasing the cached operation handle held for an AssetReference.
 */
using UnityEngine.AddressableAssets;

namespace Assets.Scripts.App.Resources
{
    internal interface IAddressableAsyncOperationController
    {
        public void ReleaseAssetReference(AssetReference assetReference);
    }
}
