// Stand-in for Unity's Localization: string tables the host registers per collection and locale,
// fetched through handles that complete in a later frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }

        public string Code { get; }
    }

    public class Locale
    {
        public Locale(string code) { Identifier = new LocaleIdentifier(code); }

        public LocaleIdentifier Identifier { get; }
    }
}

namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }

        public static implicit operator TableReference(string tableCollectionName) => new TableReference { TableCollectionName = tableCollectionName };
    }

    public class StringTableEntry
    {
        private readonly string m_Value;

        internal StringTableEntry(string value) { m_Value = value; }

        public string GetLocalizedString() => m_Value;
    }

    public class StringTable
    {
        private readonly Dictionary<string, StringTableEntry> m_Entries = new Dictionary<string, StringTableEntry>();

        public StringTable(string tableCollectionName, string localeCode)
        {
            TableCollectionName = tableCollectionName;
            LocaleIdentifier = new LocaleIdentifier(localeCode);
        }

        public string TableCollectionName { get; }
        public LocaleIdentifier LocaleIdentifier { get; }

        public void AddEntry(string key, string localized) => m_Entries[key] = new StringTableEntry(localized);

        /// <summary>
        /// Null for a missing key.
        /// </summary>
        public StringTableEntry GetEntry(string key) => m_Entries.TryGetValue(key, out StringTableEntry entry) ? entry : null;
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        private readonly List<StringTable> m_Tables = new List<StringTable>();

        /// <summary>
        /// What the host calls to register a table.
        /// </summary>
        public void AddTable(StringTable table) => m_Tables.Add(table);

        public AsyncOperationHandle<StringTable> GetTableAsync(TableReference tableReference, Locale locale = null)
        {
            string code = (locale ?? LocalizationSettings.SelectedLocale).Identifier.Code;
            string collection = tableReference.TableCollectionName;
            return ResourceManager.Start<StringTable>($"table {collection}", () =>
            {
                StringTable table = m_Tables.FirstOrDefault(t => t.TableCollectionName == collection && t.LocaleIdentifier.Code == code);
                if (table == null) Debug.LogError($"No string table '{collection}' for locale '{code}'");
                return (table != null, table);
            });
        }
    }

    public static class LocalizationSettings
    {
        static LocalizationSettings()
        {
            Engine.ResetAll += Reset;
            Reset();
        }

        public static Locale SelectedLocale { get; set; }

        public static LocalizedStringDatabase StringDatabase { get; private set; }

        private static void Reset()
        {
            // The selected locale is reset to the fixed code here, along with an empty database.
            // In Unity, the startup locale comes from the project's locale selectors.
            SelectedLocale = new Locale("ru");
            StringDatabase = new LocalizedStringDatabase();
        }
    }
}
