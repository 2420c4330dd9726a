/*
 * Checks the item system, mostly on plain objects built in the test: the generator that builds
 * items from its banks, weighted modifier picking, the modifier factory, slot and equipment-slot
 * rules, moves between slots, resisted damage and death, the attack built from equipped items, and
 * the stats display. The generator test gets its generator from the app container, and the display
 * test builds a scene first. The first test also requires that no error was logged while items
 * were made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemsTests : World
    {
        /// <summary>
        /// Turns the given tags into a list so Assert.Equal can compare it with an item's tags list
        /// element by element.
        /// </summary>
        private static List<ItemTag> Tags(params ItemTag[] tags) => tags.ToList();

        /// <summary>
        /// Measures a modifier as the MaxHp it yields when applied to two default Stats, so picked
        /// MaxHP modifiers can be compared by value.
        /// </summary>
        private static int MaxHpOf(StatModifier modifier) => modifier.Apply(new Stats(), new Stats()).MaxHp;

        [Fact]
        public void Job34_TheGeneratorMakesItemsWithModifiersFromTheBanksPools()
        {
            var generator = Resolve<ItemGenerator>(App());

            // The tags and the good/bad pattern checked below are those of the bank entry that
            // these arguments select.
            UsableItem food = generator.CreateUsableItem(1, 2, 0);
            Assert.Contains(food.InternalName, generator.usable_items);
            Assert.Equal(Tags(ItemTag.Food), food.tags);
            List<StatModifier> eternal = food.GetEternalModifiers();
            // The four eternal modifiers must follow the pattern good, bad, bad, good, and the
            // last one must be an HpModifier.
            Assert.Equal(new[] { true, false, false, true }, eternal.Select(m => m.IsGood));
            Assert.IsType<HpModifier>(eternal[3]);

            WeaponItem weapon = generator.CreateWeaponItem(0, 0, 1);
            Assert.Equal("TestWeapon", weapon.InternalName);
            Assert.Equal(Tags(ItemTag.Equipment), weapon.tags);
            Assert.Equal(AttackType.Chaos, weapon.GetAttackData().Type);
            Assert.StartsWith(DC.Increase, weapon.GetModifiers().Single().GenerateDescription());
            // The weapon in the generator's bank still has no modifiers, so the modifier seen
            // above belongs only to the created weapon.
            Assert.Empty(generator.weaponItems[0].GetModifiers());

            EquipmentItem necklace = generator.CreateEquipmentItem(0, 1, 0);
            Assert.Equal(EquipmentItemCategory.Necklace, necklace.GetCategory());
            // Takes the third modifier from the end of the necklace's list, which must be a bad
            // one.
            Assert.False(necklace.GetModifiers().Skip(necklace.GetModifiers().Count - 3).First().IsGood);
            Assert.Contains(necklace.GetModifiers(), m => m is PhysicalProtectionModifier);
            Assert.NotNull(generator.CreateRandomItem());
            Assert.Equal(0, Errors());
        }

        [Fact]
        public void ModifierConfig_PicksByWeightWithAnInclusiveMaximumAndLogsAnEmptyPool()
        {
            var config = ScriptableObject.CreateInstance<ModifierConfig>();
            config.modifiers = new List<ModifierConfig.ModifierEntry>
            {
                new ModifierConfig.ModifierEntry(typeof(SpeedModifier).ToString(), 1, 1, 0),
                new ModifierConfig.ModifierEntry(typeof(MaxHPModifier).ToString(), 2, 3, 1),
            };

            // Sixty draws give enough chances to see both ends of the 2..3 range of the one entry
            // that can win.
            List<StatModifier> picked = Enumerable.Range(0, 60).Select(_ => config.GetRandomModifier()).ToList();

            // The Speed entry never wins: once the second entry's weight is set to zero below, the
            // total is zero, so the first entry carries no positive weight.
            Assert.All(picked, m => Assert.IsType<MaxHPModifier>(m));
            // Both 2 and 3 appear among the values, which shows that the maximum of the range is
            // included.
            Assert.Equal(new[] { 2, 3 }, picked.Select(MaxHpOf).Distinct().OrderBy(v => v));
            // With every weight now zero, picking returns null and logs the zero-weight message
            // rather than throwing.
            config.modifiers[1].dropChance = 0;
            Assert.Null(config.GetRandomModifier());
            Assert.True(Logged("Total drop chance weight is zero or negative!"));
            // An empty list is reported with its own message, apart from the zero-weight case.
            config.modifiers.Clear();
            Assert.Null(config.GetRandomModifier());
            Assert.True(Logged("No modifiers available in config!"));
        }

        [Fact]
        public void ModifierFactory_MakesModifiersByFullNameAndRefusesUnknownOnes()
        {
            // The name passed is the full name from Type.ToString(), namespace included, while a
            // bare short name such as Chaos is refused below.
            StatModifier made = StatModifierFactory.CreateModifier(typeof(ChaosProtectionModifier).ToString(), -3);

            Assert.Equal(-3, made.Apply(new Stats(), new Stats()).DefenseStats.ChaosProtection);
            // A negative amount makes the modifier bad, and its description uses the reducing
            // prefix with the amount shown as a positive 3.
            Assert.False(made.IsGood);
            Assert.Equal(DC.Reduces + "защиту от хаоса на 3", made.GenerateDescription());
            Assert.Null(StatModifierFactory.CreateModifier("Chaos", 1));
            Assert.True(Logged("Unknown modifier type: Chaos"));
        }

        [Fact]
        public void Slots_RefuseAnOccupiedSlotTooManyItemsAndTheWrongEquipment()
        {
            var bread = new Item("Bread", Tags(ItemTag.Food));
            var slot = new ItemSlot(bread, 1);
            // A slot that already holds an item rejects a different item with ArgumentException
            // instead of replacing it.
            Assert.Throws<ArgumentException>(() => slot.SetItem(new Item("Meat", Tags(ItemTag.Food)), 1));
            var berries = new Item("Klukva", Tags(ItemTag.Food)) { MaxInSlot = 3 };
            // Four is more than MaxInSlot of 3, so even an empty slot refuses the item.
            Assert.Throws<ArgumentException>(() => new ItemSlot().SetItem(berries, 4));
            var stack = new ItemSlot(berries, 2);
            // Adding 2 to a stack of 2 would make 4, which is over 3, so the whole add is refused
            // and the count stays 2. Adding 1 reaches exactly 3 and succeeds.
            Assert.False(stack.AddCount(2));
            Assert.Equal(2, stack.Count());
            Assert.True(stack.AddCount(1));

            var necklaceSlot = new EquipmentSlot(EquipmentItemCategory.Necklace);
            var sword = new WeaponItem("TestWeapon", Tags(ItemTag.Equipment));
            var necklace = new EquipmentItem("Sun_Necklace", Tags(ItemTag.Equipment), EquipmentItemCategory.Necklace);
            // An equipment slot takes only equipment of its own category: food and a weapon are
            // both refused by a necklace slot, and forcing food in throws.
            Assert.False(necklaceSlot.CanPut(bread));
            Assert.False(necklaceSlot.CanPut(sword));
            Assert.True(necklaceSlot.CanPut(necklace));
            Assert.Throws<ArgumentException>(() => necklaceSlot.SetItem(bread, 1));
        }

        [Fact]
        public void Move_RefusesASwapTheSourceSlotCannotTake()
        {
            InventoryController controller = null;
            Engine.BuildScene(() => controller = new GameObject("Inventory", typeof(InventoryController)).GetComponent<InventoryController>());
            var necklace = new EquipmentItem("Sun_Necklace", Tags(ItemTag.Equipment), EquipmentItemCategory.Necklace);
            var bread = new Item("Bread", Tags(ItemTag.Food));
            var equipped = new EquipmentSlot(EquipmentItemCategory.Necklace, necklace, 1);
            var backpack = new ItemSlot(bread, 1);

            // Moving the necklace onto the bread would swap the bread into the necklace slot,
            // which that slot cannot take, so the move is refused and both slots keep their items.
            Assert.False(controller.Move(equipped, backpack));

            Assert.Same(necklace, equipped.GetItem());
            Assert.Same(bread, backpack.GetItem());
            // A move into an empty slot needs no swap, and it leaves the source slot empty.
            Assert.True(controller.Move(backpack, new ItemSlot()));
            Assert.False(backpack.IsUsed());
        }

        [Fact]
        public void TakeDamage_IsResistedByTypeAndRaisesPlayerDeadAtZero()
        {
            // The player starts at 20 of 20 Hp, and an inventory is set before any damage is
            // taken.
            var stats = new PlayerStats(new Stats(20, 20, 0, new DamageStats(3, 10, 0), null));
            stats.SetInventory(new Inventory());
            int dead = 0;
            stats.PlayerDead += () => dead++;

            // A 20-point Chaos hit leaves 6, so 14 of it gets through. A 50-point BlackMagic hit
            // then takes nothing, and no death is raised.
            stats.TakeDamage(new AttackData(20, AttackType.Chaos, 0, 0, "Sword"));
            Assert.Equal(6, stats.GetCurrentStats().Hp);
            stats.TakeDamage(new AttackData(50, AttackType.BlackMagic, 0, 0, "Staff"));
            Assert.Equal(6, stats.GetCurrentStats().Hp);
            Assert.Equal(0, dead);
            // A 6-point Intelligence hit takes exactly the remaining 6, so Hp lands on 0 and
            // PlayerDead is raised once.
            stats.TakeDamage(new AttackData(6, AttackType.Intelligence, 0, 0, "Book"));
            Assert.Equal(0, stats.GetCurrentStats().Hp);
            Assert.Equal(1, dead);
        }

        [Fact]
        public void Attack_IsTheWeaponsWithTheEquipmentsAttackModifiers()
        {
            var sword = new WeaponItem("TestWeapon", Tags(ItemTag.Equipment), new AttackData(2, AttackType.Chaos, 1, 5, "TestWeapon"));
            var ring = new EquipmentItem("Sun_Necklace", Tags(ItemTag.Equipment), EquipmentItemCategory.Necklace,
                new List<StatModifier> { new ChaosModifier(4) }, new List<AttackModifier> { new ChaosScale(0.5f), new AttackSpeedModifier(1) });
            var inventory = new Inventory(new List<EquipmentSlot>
            {
                new EquipmentSlot(EquipmentItemCategory.Weapon, sword, 1),
                new EquipmentSlot(EquipmentItemCategory.Necklace, ring, 1),
            }, new List<ItemSlot>());
            var stats = new PlayerStats(new Stats(5, 5, 0, null, null));

            stats.SetInventory(inventory);

            // The cached attack combines the equipped items: damage goes from the weapon's 2 to 4,
            // and speed ends at 6.
            AttackData attack = stats.GetCachedAttack();
            Assert.Equal(4f, attack.Damage);
            Assert.Equal(6f, attack.Speed);
            // The weapon's own attack data still reads 2, so building the cached attack leaves the
            // weapon unchanged.
            Assert.Equal(2f, sword.GetAttackData().Damage);
        }

        [Fact]
        public void StatsDisplayTest_ShowsTheStatsAndTheWeaponsAttack()
        {
            StatsDisplayTest display = null;
            Engine.BuildScene(() =>
            {
                var go = new GameObject("Display", typeof(StatsDisplayTest));
                display = go.GetComponent<StatsDisplayTest>();
                display.textMesh = go.AddComponent<TextMeshProUGUI>();
                display.textMeshForAttack = new GameObject("Attack", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            });
            // Right after the scene is built, the display already shows HP 2 of 5, before any
            // inventory is set.
            Assert.Contains("HP: 2/5", display.textMesh.text);
            var weaponSlot = new EquipmentSlot(EquipmentItemCategory.Weapon);
            var inventory = new Inventory(new List<EquipmentSlot> { weaponSlot }, new List<ItemSlot>());

            // While the weapon slot is empty, the attack text reads No weapon.
            display.SetInventory(inventory);
            Assert.Equal("No weapon", display.textMeshForAttack.text);
            // Putting a weapon into the slot refreshes both texts with no further call.
            // MaxHPModifier(2) lifts max HP from 5 to 7, and the attack line shows the weapon's
            // type and a damage of 5.00 printed with two decimals.
            weaponSlot.SetItem(new WeaponItem("TestWeapon", Tags(ItemTag.Equipment), new AttackData(3, AttackType.BlackMagic, 1, 1, "TestWeapon"),
                new List<StatModifier> { new MaxHPModifier(2) }, new List<AttackModifier> { new ChaosScale(1f) }), 1);

            Assert.Contains("HP: 2/7", display.textMesh.text);
            Assert.Contains("Type: Темная магия", display.textMeshForAttack.text);
            Assert.Contains("Damage: 5.00", display.textMeshForAttack.text);
        }
    }
}
