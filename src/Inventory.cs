/*
 * Holds equipment slots and general item slots. The list-taking constructor keeps the given lists,
 * binds each slot to this inventory and relays equipment slot changes as OnEquipmentChanged;
 * GetEquipedWeapon returns the first WeaponItem among used equipment slots, or null.
 */
using System;
using System.Collections.Generic;

public class Inventory //айтем слоты которые могут принимать базовые айтемы
{
    List<EquipmentSlot> _equipmentSlots = new List<EquipmentSlot>();
    List<ItemSlot> _itemSlots = new List<ItemSlot>();
    public List<EquipmentSlot> EquipmentSlots { get { return _equipmentSlots; } }
    public List<ItemSlot> ItemSlots { get { return _itemSlots; } }
    public event Action OnEquipmentChanged;

    /// <summary>
    /// Starts with empty lists and no subscriptions, so OnEquipmentChanged stays silent for slots
    /// added later.
    /// </summary>
    public Inventory()
    {


    }

    public WeaponItem GetEquipedWeapon()
    {
        foreach(var slot in _equipmentSlots)
        {
            if(slot.IsUsed())
            {
                var item = slot.GetItem();
                if (item is WeaponItem weaponItem)
                {
                    return weaponItem;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Создать инвентарь с заданными слотами. Не рекомендуется к использованию
    /// ибо типизация сейчас плохо работает 0_0 А конструктор хуже
    /// </summary>
    public Inventory(List<EquipmentSlot> equipmentSlots, List<ItemSlot> itemSlots)
    {
        // The lists are kept by reference, so the caller's later edits to them show here.
        _equipmentSlots = equipmentSlots;
        _itemSlots = itemSlots;
        foreach (EquipmentSlot slot in equipmentSlots)
        {
            slot.Init(this);
            slot.OnSlotChanged += EquipmentChanged;
        }
        foreach (ItemSlot slot in itemSlots)
        {
            slot.Init(this);
        }
    }

    /// <summary>
    /// Ignores the item and count and only signals that some equipment slot changed.
    /// </summary>
    void EquipmentChanged(Item item, int count)
    {
        OnEquipmentChanged?.Invoke();
    }

    public int equipmentSlotsSize()
    {
        return _equipmentSlots.Count;
    }

    public int slotsSize()
    {
        return _itemSlots.Count;
    }
}
