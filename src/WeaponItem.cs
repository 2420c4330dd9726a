/*
 * Equipment item in the weapon category that holds the base attack data PlayerStats feeds into the
 * attack calculation.
 */
using System.Collections.Generic;

public class WeaponItem : EquipmentItem
{
    private AttackData _baseData;
    
    public WeaponItem(string name, List<ItemTag> item_tags, AttackData attackData = null, List<StatModifier> statModifiers = null, List<AttackModifier> attackModifiers = null) 
        : base(name, item_tags, EquipmentItemCategory.Weapon, statModifiers, attackModifiers)
    {
        // A missing attack defaults to AttackData's zero-valued Chaos attack.
        _baseData = attackData == null ? new AttackData() : attackData;
    }
    
    public AttackData GetAttackData()
    {
        return _baseData;
    }
    
    // Конструктор копирования для WeaponItem
    public WeaponItem(WeaponItem other) : base(other)
    {
        // The copy gets its own AttackData, so changing one weapon's data leaves the other
        // unchanged.
        _baseData = other._baseData != null ? new AttackData(other._baseData) : new AttackData();
    }
}
