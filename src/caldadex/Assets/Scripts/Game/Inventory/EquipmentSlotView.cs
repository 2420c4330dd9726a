/*
 * A slot view that also carries an equipment category, set in the Inspector.
 */
using VContainer;
using VContainer.Unity;

namespace caldadex.Assets.Scripts.Game.Inventory
{
    public class EquipmentSlotView : SlotView
    {
        public EquipmentItemCategory EquipmentCategory;
    }
}
