/*
 * A base item with a name, a per-slot stack limit and tags, plus conversions between ItemTag
 * values and their names. The main constructor keeps the passed tag list itself; the copy
 * constructor gives the copy its own list, empty when the source had none.
 */
using System;
using System.Collections.Generic;

public class Item
{
    public List<ItemTag> tags;

    public string InternalName = "Default";
    public int MaxInSlot = 1;

    public Item(string name, List<ItemTag> item_tags)
    {
        InternalName = name;
        tags = item_tags;
    }

    public Item(Item other)
    {
        InternalName = other.InternalName;
        MaxInSlot = other.MaxInSlot;
        tags = other.tags != null ? new List<ItemTag>(other.tags) : new List<ItemTag>();
    }
}

public static class ItemTagExtensions
{
    public static string ToTagName(this ItemTag tag)
    {
        return tag switch
        {
            ItemTag.Equipment => nameof(ItemTag.Equipment),
            ItemTag.Food => nameof(ItemTag.Food),
            _ => tag.ToString()
        };
    }

    public static ItemTag FromTagName(string name)
    {
        if (Enum.TryParse<ItemTag>(name, out var tag))
        {
            return tag;
        }
        else
        {
            throw new System.ArgumentException("Scene name not in enum");
        }
    }
}
