/*
 * Ties an ink source file to a localization string table and resolves dialog text through that
 * table. GetStringTableAsync loads the table for the selected locale once and caches it on the
 * asset. GetLocalizedTextAsync reads entries from that table and falls back to the key itself when
 * either the table or the entry is missing.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace Solrodex
{
    [CreateAssetMenu(fileName = "NewDialogue", menuName = "Dialogue/Dialogue Asset")]
    public class DialogueAsset : ScriptableObject
    {
        public TextAsset inkFile;
        public string stringTableCollectionName;
        public TextAsset inkAfterImportFile;

        /// <summary>
        /// NonSerialized keeps the loaded table out of the asset data, so it starts empty each
        /// session and is filled on the first successful load.
        /// </summary>
        [System.NonSerialized]
        private StringTable _cachedStringTable;
        
        public async Task<StringTable> GetStringTableAsync()
        {
            if (_cachedStringTable != null)
                return _cachedStringTable;
            
            if (string.IsNullOrEmpty(stringTableCollectionName))
            {
                Debug.LogError($"StringTableCollection name is empty for {name}");
                return null;
            }
            
            var locale = LocalizationSettings.SelectedLocale;
            var tableHandle = LocalizationSettings.StringDatabase
                .GetTableAsync((TableReference)stringTableCollectionName, locale);
            
            // Status is only meaningful once the handle's Task completes. A failed load logs,
            // returns null and caches nothing, so the next call tries again.
            await tableHandle.Task;
            
            if (tableHandle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                _cachedStringTable = tableHandle.Result;
                return _cachedStringTable;
            }
            
            Debug.LogError($"Failed to load table: {stringTableCollectionName}");
            return null;
        }
        
        public async Task<string> GetLocalizedTextAsync(string entryKey)
        {
            var table = await GetStringTableAsync();
            // Callers always get a string back: a missing table or entry yields the key unchanged,
            // so "intro_01" comes back as "intro_01".
            if (table == null)
                return entryKey;
            
            var entry = table.GetEntry(entryKey);
            
            if (entry == null)
            {
                Debug.LogError("No key '" + entryKey + "'");
                return entryKey;
            }
            return entry.GetLocalizedString();
        }
    }
}
