/*
 * Folds the stat and attack modifiers of every equipped EquipmentItem onto copies of the base
 * values, in slot order and then modifier order. Each modifier receives the untouched base plus
 * the running result. Without an inventory both methods return the base object itself rather than
 * a copy.
 */
using UnityEngine;

public class StatsCalculator
{
    private Inventory _inventory;
    public StatsCalculator(Inventory inventory)
    {
        _inventory = inventory;
    }

    public StatsCalculator()
    {
    }

    public Stats CalculateStats(Stats baseStats)
    {
        if (_inventory == null)
        {
            return baseStats;
        }

        // Copying first keeps baseStats unchanged, since modifiers change the running stats in
        // place.
        var currentStats = new Stats(baseStats);

        foreach (var equipmentSlot in _inventory.EquipmentSlots)
        {
            if (equipmentSlot.IsUsed())
            {
                EquipmentItem equipment = equipmentSlot.GetItem() as EquipmentItem; 
                if (equipment != null)
                {
                    foreach (var modifier in equipment.GetModifiers())
                    {
                        currentStats = modifier.Apply(baseStats, currentStats);
                    }
                }
            }
        }
        // Applied once after every modifier: base Hp 2 of 5 with a +4 Hp modifier reaches 6 and is
        // cut back to 5.
        if (currentStats.Hp > currentStats.MaxHp)
        {
            currentStats.Hp = currentStats.MaxHp;
        }
        return currentStats;
    }

    public AttackData CalculateAttack(AttackData baseData, Stats stats)
    {
        if (_inventory == null)
        {
            return baseData;
        }

        var currentStats = new AttackData(baseData);

        foreach (var equipmentSlot in _inventory.EquipmentSlots)
        {
            if (equipmentSlot.IsUsed())
            {
                EquipmentItem equipment = equipmentSlot.GetItem() as EquipmentItem;
                if (equipment != null)
                {
                    foreach (var modifier in equipment.GetAttackModifiers())
                    {
                        currentStats = modifier.Apply(baseData, currentStats, stats);
                    }
                }
            }
        }

        return currentStats;

    }
}
