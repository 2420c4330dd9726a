/*
 * Checks that giving PlayerStats an inventory with an equipped necklace applies the necklace's
 * modifiers to the current stats and raises OnStatsChange once.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class StatsTests : World
    {
        /// <summary>
        /// The inventory has one necklace slot holding an item with the given modifiers, and no
        /// item slots.
        /// </summary>
        private static Inventory NecklaceInventory(params StatModifier[] modifiers)
        {
            var necklace = new EquipmentItem("Sun_Necklace", new List<ItemTag> { ItemTag.Equipment }, EquipmentItemCategory.Necklace,
                new List<StatModifier>(modifiers));
            return new Inventory(new List<EquipmentSlot> { new EquipmentSlot(EquipmentItemCategory.Necklace, necklace, 1) }, new List<ItemSlot>());
        }

        [Fact]
        public void Job33_SetInventoryRecalculatesStatsFromEquipment()
        {
            var stats = new PlayerStats(new Stats(20, 10, 3, null, null));
            int changes = 0;
            // Counting notifications shows how many times SetInventory raised the event.
            stats.OnStatsChange += () => changes++;

            stats.SetInventory(NecklaceInventory(new MaxHPModifier(5), new PhysicalProtectionModifier(2)));

            Stats current = stats.GetCurrentStats();
            Assert.Equal(15, current.MaxHp);
            Assert.Equal(15, current.Hp);
            Assert.Equal(2, current.DefenseStats.PhysicalProtection);
            // A single SetInventory call must notify listeners exactly once.
            Assert.Equal(1, changes);
        }
    }
}
