/*
 * One inventory slot holding an item and a count, which raises OnSlotChanged after every change to
 * them.
 */
using System;

public class ItemSlot
{
    protected Item _item;
    protected int _count;
    protected Inventory _inventory;

    public Action<Item, int> OnSlotChanged;

    public void Init(Inventory inventory)
    {
        _inventory = inventory;
    }

    public Inventory GetInventory()
    {
        return _inventory;
    }

    public bool IsUsed()
    {
        return _item != null;
    }

    public int Count()
    {
        return _count;
    }

    public Item GetItem()
    {
        return _item;
    }

    /// <summary>
    /// Goes through SetItem, so the max-count check applies at construction too.
    /// </summary>
    public ItemSlot(Item item, int count)
    {
        SetItem(item, count);
    }

    public virtual bool CanPut(Item item)
    {
        return true;
    }

    public ItemSlot()
    {
        _item = null;
        _count = 0;
    }

    public void Clean()
    {
        _item = null;
        _count = 0;
        OnSlotChanged?.Invoke(_item, _count);
    }

    public virtual void SetItem(Item item, int count)
    {
        if (_item != null)
        {
            // An occupied slot must be cleaned first, because SetItem never merges items or
            // replaces the one it holds.
            throw new ArgumentException("Slot has item: " + item.InternalName);
        }

        // With a MaxInSlot of 10, a count of 12 throws and a count of 10 is accepted.
        if (count > item.MaxInSlot)
        {
            throw new ArgumentException($"Max item count {item.MaxInSlot} more than {count}");
        }

        _item = item;
        _count = count;
        OnSlotChanged?.Invoke(_item, _count);
    }

    public bool AddCount(int countToAdd)
    {
        // Overflow is refused without any change: with MaxInSlot 10 and a count of 8, adding 3
        // returns false and adding 2 gives 10.
        if (_count + countToAdd > _item.MaxInSlot)
        {
            return false;
        }

        _count += countToAdd;
        OnSlotChanged?.Invoke(_item, _count);
        return true;
    }
}
