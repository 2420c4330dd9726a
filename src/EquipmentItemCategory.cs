/// <summary>
/// Names eight equipment categories: five worn pieces, ring, necklace and weapon.
/// </summary>
public enum EquipmentItemCategory
{
    Breastplate,
    Helmet,
    Gloves,
    Pants,
    Shoes,
    Ring,
    Necklace,
    Weapon
}
