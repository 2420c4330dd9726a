/*
 * An item carrying modifiers that PlayerStats.UseItem applies permanently to the player's base
 * stats.
 */
using System.Collections.Generic;

public class UsableItem : Item {
    protected List<StatModifier> _eternalModifiers;

    public UsableItem(string name, List<ItemTag> item_tags, List<StatModifier> eternalModifiers = null)
        : base(name, item_tags)
    {
        // A null list becomes an empty one; a given list is stored as is, not copied.
        _eternalModifiers = eternalModifiers == null ? new List<StatModifier>() : eternalModifiers;
    }

    public void AddEternalModifier(StatModifier modifier)
    {
        _eternalModifiers.Add(modifier);
    }

    public List<StatModifier> GetEternalModifiers()
    {
        return _eternalModifiers;
    }

}
