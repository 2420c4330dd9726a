/*
 * Drives the RPG inventory UI through the test host. RpgScene.Build creates the scope with
 * generated items, input helpers tap keys and send pointer events, and the asserts read slots,
 * item views and PlayerStats. Open is the shared setup: it boots the app, builds the scene, runs
 * 0.1 s so startup work finishes, opens the inventory with "i", and returns the container's
 * PlayerStats. Drag and Put change slots and then step one frame, so the views checked afterwards
 * already reflect the change. Two further tests cover chests sharing one chest view in the UI and
 * the timing of the chest spawn animation.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.App.Scene;
using caldadex.Assets.Scripts.Game.Inventory;
using caldadex.Assets.Scripts.UI.Invetnory;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using VContainer;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class InventoryTests : World
    {
        /// <summary>
        /// Scope returned by the latest Build, kept so services can be resolved from its container.
        /// </summary>
        private RPGSceneScope _scope;

        private PlayerStats Open()
        {
            App();
            _scope = RpgScene.Build();
            // The 0.1 s run lets startup and item generation finish before the key tap.
            Engine.Run(0.1f);
            Tap("i");
            return _scope.Container.Resolve<PlayerStats>();
        }

        private static void Drag(GameObject view, string onto)
        {
            // A null slot name sends the drop with no target, which is a release outside any slot.
            GameObject target = onto == null ? null : RpgScene.SlotNamed(onto).gameObject;
            Pointer(view, ExecuteEvents.beginDragHandler);
            // Dragging moves the view to the pointer position, which is asserted before the drop.
            Pointer(view, ExecuteEvents.dragHandler, position: new Vector2(5f, 5f));
            Assert.Equal(new Vector3(5f, 5f, 0f), view.transform.position);
            Pointer(view, ExecuteEvents.endDragHandler, target);
            // One step lets slots and views update before the caller asserts.
            Engine.Step();
        }

        private static void Put(string slot, Item item)
        {
            // Writes one unit of the item straight into the slot data, bypassing drag rules; the
            // step lets its view appear.
            RpgScene.SlotNamed(slot).GetSlot().SetItem(item, 1);
            Engine.Step();
        }

        /// <summary>
        /// Grants +5 max HP and +2 physical protection, so equipping and unequipping it shows up as
        /// exact stat deltas.
        /// </summary>
        private static EquipmentItem Necklace() => new EquipmentItem("Sun_Necklace", new List<ItemTag> { ItemTag.Equipment },
            EquipmentItemCategory.Necklace, new List<StatModifier> { new MaxHPModifier(5), new PhysicalProtectionModifier(2) });

        [Fact]
        public void Job29_TheInventoryIsBuiltWithGeneratedItemsAndToggledByItsKey()
        {
            App();
            _scope = RpgScene.Build();
            Engine.Run(0.1f);
            // The inventory is parented to RootCanvas and starts hidden.
            GameObject inventory = RpgScene.Inventory();
            Assert.Same(GameObject.Find("RootCanvas").transform, inventory.transform.parent);
            Assert.False(inventory.activeSelf);

            // The Weapon slot holds the generated TestWeapon, and its view is a clone named after
            // the item's internal name.
            var weapon = (WeaponItem)RpgScene.SlotNamed("Weapon").GetSlot().GetItem();
            Assert.Equal("TestWeapon", weapon.InternalName);
            Assert.Equal("TestWeapon(Clone)", RpgScene.ViewOn("Weapon").name);
            // The three necklace slots start empty and Backpack0 holds a food item; Backpack1–8
            // have slots but Backpack9 has none and is inactive, leaving nine usable backpack
            // slots.
            Assert.All(Enumerable.Range(0, 3), i => Assert.False(RpgScene.SlotNamed("Necklace" + i).GetSlot().IsUsed()));
            Item food = RpgScene.SlotNamed("Backpack0").GetSlot().GetItem();
            Assert.Contains(ItemTag.Food, food.tags);
            Assert.Equal(food.InternalName + "(Clone)", RpgScene.ViewOn("Backpack0").name);
            Assert.All(Enumerable.Range(1, 8), i => Assert.NotNull(RpgScene.SlotNamed("Backpack" + i).GetSlot()));
            Assert.Null(RpgScene.SlotNamed("Backpack9").GetSlot());
            Assert.False(RpgScene.SlotNamed("Backpack9").gameObject.activeSelf);
            // The cached attack already reflects the equipped weapon after startup.
            Assert.Equal("TestWeapon", _scope.Container.Resolve<PlayerStats>().GetCachedAttack().CurWeapon);

            // Each "i" tap flips the inventory's visibility.
            Tap("i");
            Assert.True(inventory.activeSelf);
            Tap("i");
            Assert.False(inventory.activeSelf);

            // After CleanSlot on the weapon slot, PutFromInventoryAsync must complete within 0.1 s
            // and restore the weapon view.
            RpgScene.SlotNamed("Weapon").CleanSlot();
            System.Threading.Tasks.Task put = inventory.GetComponent<InventoryController>().PutFromInventoryAsync();
            Engine.Run(0.1f);
            Assert.True(put.IsCompletedSuccessfully);
            Assert.Equal("TestWeapon(Clone)", RpgScene.ViewOn("Weapon").name);
        }

        [Fact]
        public void Job30_DraggingMovesOrSwapsItemsRefusesWrongSlotsAndEquippingChangesStats()
        {
            PlayerStats stats = Open();
            Item food = RpgScene.SlotNamed("Backpack0").GetSlot().GetItem();

            // A drop on an empty backpack slot moves both the item and its view.
            Drag(RpgScene.ViewOn("Backpack0"), "Backpack3");
            Assert.False(RpgScene.SlotNamed("Backpack0").GetSlot().IsUsed());
            Assert.Same(food, RpgScene.SlotNamed("Backpack3").GetSlot().GetItem());
            Assert.Null(RpgScene.ViewOn("Backpack0"));
            Assert.NotNull(RpgScene.ViewOn("Backpack3"));

            // Food dropped on a necklace slot is refused and stays where it was; a drop on nothing
            // also leaves it in place.
            Drag(RpgScene.ViewOn("Backpack3"), "Necklace0");
            Assert.Same(food, RpgScene.SlotNamed("Backpack3").GetSlot().GetItem());
            Assert.NotNull(RpgScene.ViewOn("Backpack3"));
            Drag(RpgScene.ViewOn("Backpack3"), null);
            Assert.NotNull(RpgScene.ViewOn("Backpack3"));

            Put("Backpack1", Necklace());
            // Baseline stats are taken before equipping; the necklace adds +5 and +2, and moving
            // it back to the backpack removes them.
            int maxHp = stats.GetCurrentStats().MaxHp, protection = stats.GetCurrentStats().DefenseStats.PhysicalProtection;
            Drag(RpgScene.ViewOn("Backpack1"), "Necklace0");
            Assert.Equal(maxHp + 5, stats.GetCurrentStats().MaxHp);
            Assert.Equal(protection + 2, stats.GetCurrentStats().DefenseStats.PhysicalProtection);
            Drag(RpgScene.ViewOn("Necklace0"), "Backpack1");
            Assert.Equal(maxHp, stats.GetCurrentStats().MaxHp);

            // A drop on an occupied slot swaps the two items.
            Drag(RpgScene.ViewOn("Backpack3"), "Backpack1");
            Assert.Same(food, RpgScene.SlotNamed("Backpack1").GetSlot().GetItem());
            Assert.Equal("Sun_Necklace", RpgScene.SlotNamed("Backpack3").GetSlot().GetItem().InternalName);
        }

        [Fact]
        public void Job31_TheActionPanelUsesFoodAndDestroysItems()
        {
            PlayerStats stats = Open();
            // Bread restores 3 HP.
            Put("Backpack2", new UsableItem("Bread", new List<ItemTag> { ItemTag.Food }, new List<StatModifier> { new HpModifier(3) }));
            GameObject panel = Named(RpgScene.Inventory(), "ActionPanel");
            Assert.False(panel.activeSelf);

            // A click opens the action panel with buttons matching the item: food shows Use and
            // Destroy but not Equip.
            Pointer(RpgScene.ViewOn("Backpack2"), ExecuteEvents.pointerClickHandler);
            Assert.True(panel.activeSelf);
            Assert.True(Named(panel, "Use").activeSelf && Named(panel, "Destroy").activeSelf);
            Assert.False(Named(panel, "Equip").activeSelf);
            // Use consumes the bread, frees its slot, closes the panel and leaves HP at 8.
            Click("Use");
            Assert.Equal(8, stats.GetCurrentStats().Hp);
            Assert.False(RpgScene.SlotNamed("Backpack2").GetSlot().IsUsed());
            Assert.False(panel.activeSelf);

            // The weapon gets no Use button; Destroy empties its slot and clears the cached
            // attack.
            Pointer(RpgScene.ViewOn("Weapon"), ExecuteEvents.pointerClickHandler);
            Assert.False(Named(panel, "Use").activeSelf);
            Click("Destroy");
            Assert.False(RpgScene.SlotNamed("Weapon").GetSlot().IsUsed());
            Assert.Null(stats.GetCachedAttack());

            // Moving the pointer off the panel hides it.
            Pointer(RpgScene.ViewOn("Backpack0"), ExecuteEvents.pointerClickHandler);
            Pointer(panel, ExecuteEvents.pointerExitHandler);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void Job32_HoveringShowsTheDescriptionPanelOfTheItemsTypeReused()
        {
            Open();
            Put("Backpack1", Necklace());
            // The Rune is a plain Item tagged both Equipment and Food, so it gets the debug panel,
            // which prints its tags.
            Put("Backpack2", new Item("Rune", new List<ItemTag> { ItemTag.Equipment, ItemTag.Food }));
            GameObject descriptions = Named(RpgScene.Inventory(), "Descriptions");
            // Reads one named text area from the description panel clone of the given type.
            string Area(string panel, string area) => Named(Named(descriptions, panel + "(Clone)"), area).GetComponent<TextMeshProUGUI>().text;

            // The weapon panel shows the type, damage 1 and two coloured modifier lines.
            Pointer(RpgScene.ViewOn("Weapon"), ExecuteEvents.pointerEnterHandler);
            Assert.Equal("Тип:\u00A0<color=#ca3218>Хаос</color>", Area("WeaponDescription", "typeArea"));
            Assert.Equal("<color=#ca3218>1</color>", Area("WeaponDescription", "damageArea"));
            Assert.Equal(2, Area("WeaponDescription", "Description").Split('\n').Count(line => line.StartsWith("\u00A0<color=")));
            // Leaving the weapon view hides its panel.
            Pointer(RpgScene.ViewOn("Weapon"), ExecuteEvents.pointerExitHandler);
            Assert.False(Named(descriptions, "WeaponDescription(Clone)").activeSelf);

            Pointer(RpgScene.ViewOn("Backpack1"), ExecuteEvents.pointerEnterHandler);
            // The necklace uses the armor panel: physical 2, magic 0, and only the max-HP line in
            // the description.
            Assert.Equal("<color=#FFD16B>2</color>", Area("ArmorDescription", "physicalArea"));
            Assert.Equal("<color=#9BBAFF>0</color>", Area("ArmorDescription", "magicArea"));
            Assert.Equal("\u00A0<color=#4cac4c>+\u00A0Увеличивает максимальное здоровье на 5</color>\n", Area("ArmorDescription", "Description"));

            // Entering the same food twice reuses its panel.
            Pointer(RpgScene.ViewOn("Backpack0"), ExecuteEvents.pointerEnterHandler);
            Pointer(RpgScene.ViewOn("Backpack0"), ExecuteEvents.pointerEnterHandler);
            Assert.StartsWith("Можно\u00A0использовать\n\u00A0<color=", Area("UsableDescription", "Description"));
            Pointer(RpgScene.ViewOn("Backpack2"), ExecuteEvents.pointerEnterHandler);
            Assert.Equal("EquipmentFood", Area("DebugDescription", "Description"));
            // Four panel types were shown and each was created only once, so exactly four clones
            // exist.
            Assert.Equal(4, descriptions.transform.childCount);
        }

        [Fact]
        public void Job33_StatsViewShowsTheStatsColouredAndFollowsChanges()
        {
            PlayerStats stats = Open();
            ((WeaponItem)RpgScene.SlotNamed("Weapon").GetSlot().GetItem()).GetModifiers().Clear();
            stats.CalculateNewStats();
            var hp = GameObject.Find("Hp").GetComponent<TextMeshProUGUI>();
            Assert.Equal("5/10", hp.text);
            Assert.Equal(Color.yellow, hp.color);
            Assert.Equal("<color=#ca3218>1</color>", GameObject.Find("Damage").GetComponent<TextMeshProUGUI>().text);

            // +9 HP is capped at the maximum: 5 + 9 is clamped to 10/10, and the colour turns
            // green.
            stats.UseItem(new UsableItem("Bread", new List<ItemTag> { ItemTag.Food }, new List<StatModifier> { new HpModifier(9) }));

            Assert.Equal("10/10", hp.text);
            Assert.Equal(Color.green, hp.color);
        }

        [Fact]
        public void Job35_AChestOpensItsInventoryInTheSharedViewOnceAndResetsOnClose()
        {
            App();
            var chestObject = new GameObject("Chest", typeof(Chest));
            var otherObject = new GameObject("Other", typeof(Chest));
            // Both chests are passed to Build while inactive and are enabled afterwards, so their
            // startup code runs after the scope exists.
            chestObject.SetActive(false);
            otherObject.SetActive(false);
            _scope = RpgScene.Build(chestObject, otherObject);
            chestObject.SetActive(true);
            otherObject.SetActive(true);
            Engine.Run(0.1f);
            var chest = chestObject.GetComponent<Chest>();
            var other = otherObject.GetComponent<Chest>();
            var ui = Resolve<UIController>(Object.FindAnyObjectByType<GameSceneScope>());
            // Each chest gets three empty slots with one item in the first slot.
            List<ItemSlot> slots = chest.CreateEmptySlots(3);
            slots[0].SetItem(new Item("Rune", new List<ItemTag> { ItemTag.Food }), 1);
            chest.CreateChest(slots);
            List<ItemSlot> otherSlots = other.CreateEmptySlots(3);
            otherSlots[0].SetItem(new Item("Bread", new List<ItemTag> { ItemTag.Food }), 1);
            other.CreateChest(otherSlots);
            int opened = 0, closed = 0;
            chest.OnChestOpened += () => opened++;
            chest.OnChestClosed += () => closed++;

            // After one step the shared Chest0 slot shows this chest's own slot object; a second
            // Open only logs and raises no event.
            chest.Open();
            Engine.Step();
            Assert.True(ui.IsChestOpen);
            Assert.True(RpgScene.Inventory().activeSelf);
            Assert.Same(slots[0], RpgScene.SlotNamed("Chest0").GetSlot());
            Assert.Equal("Rune(Clone)", RpgScene.ViewOn("Chest0").name);
            chest.Open();
            Assert.True(Logged("Chest is already open"));
            Assert.Equal(1, opened);

            // CloseChest unbinds the chest slots and raises Closed; reopening raises Opened again.
            ui.CloseChest();
            Assert.False(ui.IsChestOpen);
            Assert.Null(RpgScene.SlotNamed("Chest0").GetSlot());
            Assert.Equal(1, closed);
            chest.Open();
            Assert.Equal(2, opened);

            int otherOpened = 0;
            other.OnChestOpened += () => otherOpened++;
            // Opening another chest while one is open closes the first (closed reaches 2) and
            // shows the other chest's slots.
            other.Open();
            Assert.Equal(2, closed);
            Assert.True(ui.IsChestOpen);
            Assert.Same(otherSlots[0], RpgScene.SlotNamed("Chest0").GetSlot());
            ui.CloseChest();
            Assert.False(ui.IsChestOpen);
            other.Open();
            Assert.True(ui.IsChestOpen);
            Assert.Equal(2, otherOpened);

            // Once the other chest is destroyed, the first chest still opens and shows its own
            // slots.
            Object.Destroy(otherObject);
            Engine.Step();
            chest.Open();
            Assert.True(ui.IsChestOpen);
            Assert.Same(slots[0], RpgScene.SlotNamed("Chest0").GetSlot());
        }

        [Fact]
        public void Job35_TheSpawnAnimationSquashesJumpsLandsAndRecovers()
        {
            Chest chest = null;
            Engine.BuildScene(() => chest = new GameObject("Chest", typeof(Chest)).GetComponent<Chest>());
            chest.transform.position = new Vector3(2f, 1f, 0f);

            // Timeline from the asserts: at 0.15 s the scale is squashed to (1.2, 0.8, 1), by 0.3
            // s it is in the air above y 2 after starting at y 1, by 0.6 s it lands squashed to
            // about 0.6 in y, and by 0.9 s the scale and position are back to one and (2, 1, 0).
            chest.StartSpawnAnimation();
            Engine.Run(0.15f);
            Assert.Equal(new Vector3(1.2f, 0.8f, 1f), chest.transform.localScale);
            Engine.Run(0.15f);
            Assert.True(chest.transform.position.y > 2f);
            Engine.Run(0.3f);
            Assert.Equal(0.6f, chest.transform.localScale.y, 1);
            Engine.Run(0.3f);
            Assert.Equal(Vector3.one, chest.transform.localScale);
            Assert.Equal(new Vector3(2f, 1f, 0f), chest.transform.position);
        }
    }
}
