/// <summary>
/// Marks which of two kinds an item is: Equipment or Food.
/// </summary>
public enum ItemTag
{
    Equipment,
    Food
}
