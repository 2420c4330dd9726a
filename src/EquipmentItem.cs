/*
 * An item carrying an equipment category and lists of stat and attack modifiers. Both constructors
 * leave the two lists non-null, and the copy constructor gives the copy new lists holding the
 * source's entries.
 */
using System.Collections.Generic;

public class EquipmentItem : Item
{
    public EquipmentItemCategory _category;
    public List<StatModifier> _statModifiers; 
    public List<AttackModifier> _attackModifiers;

    /// <summary>
    /// Null modifier lists become empty ones, so the Add methods need no null check.
    /// </summary>
    public EquipmentItem(string name, List<ItemTag> item_tags, EquipmentItemCategory category, List<StatModifier> statModifiers = null, List<AttackModifier> attackModifiers = null) : base(name, item_tags)
    {
        _statModifiers = statModifiers ?? new List<StatModifier>();
        _attackModifiers = attackModifiers ?? new List<AttackModifier>();
        _category = category;
    }

    public EquipmentItem(EquipmentItem other) : base(other)
    {
        _category = other._category;
        _statModifiers = other._statModifiers != null ? new List<StatModifier>(other._statModifiers) : new List<StatModifier>();
        _attackModifiers = other._attackModifiers != null ? new List<AttackModifier>(other._attackModifiers) : new List<AttackModifier>();
    }

    public void AddModifier(StatModifier modifier)
    {
        _statModifiers.Add(modifier);
    }

    public void AddAttackModifier(AttackModifier modifier)
    {
        _attackModifiers.Add(modifier);
    }
    /// <summary>
    /// Returns the live list, so callers that change it change this item.
    /// </summary>
    public List<StatModifier> GetModifiers()
    {
        return _statModifiers;
    }

    public List<AttackModifier> GetAttackModifiers()
    {
        return _attackModifiers;
    }

public EquipmentItemCategory GetCategory()
    {
        return _category;
    }
}
