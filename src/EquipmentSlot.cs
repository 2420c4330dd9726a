/*
 * An item slot for equipment of one category. CanPut requires the Equipment tag and a matching
 * category, while SetItem checks only the tag, throwing ArgumentException, before deferring to the
 * base slot.
 */
using System;
using UnityEngine;

public class EquipmentSlot : ItemSlot
{
    protected EquipmentItemCategory _itemCategory;

    public EquipmentSlot(EquipmentItemCategory itemCategory, Item item, int count) : base(item, count)
    {
        _itemCategory = itemCategory;
    }


    public EquipmentSlot(EquipmentItemCategory itemType)
    {
        _itemCategory = itemType;
    }

    public EquipmentItemCategory GetEquipmentCategory()
    {
        return _itemCategory;
    }

    public override bool CanPut(Item item)
    {
        if(!item.tags.Contains(ItemTag.Equipment))
            return false;
        // Assumes Equipment-tagged items are EquipmentItem instances; the cast yields null for any
        // other type.
        var equipmentItem = item as EquipmentItem;
        Debug.Log($"Put {equipmentItem.GetCategory() == _itemCategory} {equipmentItem.GetCategory()} {_itemCategory}");

        return equipmentItem.GetCategory() == _itemCategory;
    }

    public override void SetItem(Item item, int count)
    {
        if (!item.tags.Contains(ItemTag.Equipment))
            throw new ArgumentException("Invalid item " + item.InternalName + " for slot " + _itemCategory.ToTagName());
        base.SetItem(item, count);
    }
}
