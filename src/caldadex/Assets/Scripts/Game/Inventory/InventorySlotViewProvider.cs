/*
 * Loads item view prefabs from Addressables by name through the facade and caches them per name.
 * Each name is therefore loaded once, until CleanCache releases every cached asset and empties the
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Scripts.App.Resources;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using VContainer;
using VContainer.Unity;

namespace caldadex.Assets.Scripts.Game.Inventory
{
    public class InventorySlotViewProvider
    {
        [Inject] private IAddressableManagementFacade _addressable;

        private Dictionary<string, GameObject> cache = new();
        
        public async Task<GameObject> FindByNameAsync(string name)
        {
            if (cache.TryGetValue(name, out var cachedPanel))
            {
                return cachedPanel;
            }
            
            // A failed load throws instead of returning null and caches nothing, so a later call
            // with the same name loads again.
            var handle = await _addressable.LoadByKeyAsyncSafety<GameObject>(name);
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                cache[name] = handle.Asset;
                return handle.Asset;
            }
            
            throw new Exception($"Asset not found by name: {name}");
        }
        
        /// <summary>
        /// Prefabs returned earlier are released here, and the next request for any name goes back
        /// to Addressables.
        /// </summary>
        public void CleanCache()
        {
            foreach (var go in cache.Values)
            {
                _addressable.ReleaseAddressableAsset(go);
            }
            cache.Clear();
        }
        
    }
}
