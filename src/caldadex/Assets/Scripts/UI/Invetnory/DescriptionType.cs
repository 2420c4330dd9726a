/*
 * Kinds of item description: a debug one, armor, weapon and usable item.
 */
namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public enum DescriptionType
    {
        DebugDescription,
        Armor,
        Weapon,
        UsableItem
    }
}
