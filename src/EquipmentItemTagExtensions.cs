/*
 * Converts equipment categories to their enum member names and back; every listed case returns the
 * member name, and any other value falls back to ToString.
 */
using System;

public static class EquipmentItemTagExtensions
{
    public static string ToTagName(this EquipmentItemCategory tag)
    {
        return tag switch
        {
            EquipmentItemCategory.Breastplate => "Breastplate",
            EquipmentItemCategory.Helmet => nameof(EquipmentItemCategory.Helmet),
            EquipmentItemCategory.Gloves => nameof(EquipmentItemCategory.Gloves),
            EquipmentItemCategory.Pants => nameof(EquipmentItemCategory.Pants),
            EquipmentItemCategory.Shoes => nameof(EquipmentItemCategory.Shoes),
            EquipmentItemCategory.Ring => nameof(EquipmentItemCategory.Ring),
            EquipmentItemCategory.Necklace => nameof(EquipmentItemCategory.Necklace),
            _ => tag.ToString()
        };
    }

    /// <summary>
    /// Throws ArgumentException for text that TryParse rejects; numeric text such as "9" parses
    /// even if no category has that value.
    /// </summary>
    public static EquipmentItemCategory FromTagName(string name)
    {
        if (Enum.TryParse<EquipmentItemCategory>(name, out var tag))
        {
            return tag;
        }
        else
        {
            throw new System.ArgumentException("Scene name not in enum");
        }
    }
}
