/*
 * A Unity asset listing weighted modifier entries. GetRandomModifier picks an entry with a chance
 * proportional to its dropChance, rolls a whole value from minValue to maxValue inclusive and has
 * StatModifierFactory build the modifier from the entry's class name; an empty list or a
 * non-positive total weight logs an error and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ModifierConfig", menuName = "Game/ModifierConfig")]
public class ModifierConfig : ScriptableObject
{
    public List<ModifierEntry> modifiers; // Список модификаторов с весами

    // Возвращает случайный модификатор на основе его веса
    public StatModifier GetRandomModifier()
    {
        if (modifiers == null || modifiers.Count == 0)
        {
            Debug.LogError("No modifiers available in config!");
            return null;
        }

        ModifierEntry selectedEntry = GetRandomModifierEntry();
        if (selectedEntry == null)
        {
            Debug.LogError("Failed to select random modifier entry!");
            return null;
        }

        // The int Random.Range excludes its max, hence the + 1: min 2 and max 4 give 2, 3 or 4.
        int value = Random.Range(selectedEntry.minValue, selectedEntry.maxValue + 1);
        return StatModifierFactory.CreateModifier(selectedEntry.className, value);
    }

    private ModifierEntry GetRandomModifierEntry()
    {
        int totalWeight = 0;
        foreach (var entry in modifiers)
        {
            totalWeight += entry.dropChance;
        }

        if (totalWeight <= 0)
        {
            Debug.LogError("Total drop chance weight is zero or negative!");
            return null;
        }

        // Weights 3, 1 and 0 give a total of 4: rolls 0 to 2 fall under the running sum 3 and pick
        // the first entry, a roll of 3 picks the second, and the zero-weight entry is never
        // picked.
        int randomValue = Random.Range(0, totalWeight);
        int cumulativeWeight = 0;

        foreach (var entry in modifiers)
        {
            cumulativeWeight += entry.dropChance;
            if (randomValue < cumulativeWeight)
            {
                return entry;
            }
        }

        // Fallback: в случае ошибки возвращаем первый модификатор
        return modifiers[0];
    }
    [System.Serializable]
    public class ModifierEntry
    {
        public string className;   // Название класса модификатора
        public int minValue;       // Минимальное значение
        public int maxValue;       // Максимальное значение
        public int dropChance;       // Вес для случайного выбора

        public ModifierEntry(string className, int minValue, int maxValue, int dropChance)
        {
            this.className = className;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.dropChance = dropChance;
        }
    }
}
