/*
 * Sets up, for tests, an RPG scene whose scope holds a description provider, an inventory creator
 * with a built inventory prefab, and a stats view. Build first registers an addressable prefab for
 * each item name, then builds the scene objects inside Engine.BuildScene and returns the scope
 * assigned there. Objects passed in are auto-injected after the built-in ones. Inventory, ViewOn
 * and SlotNamed search the running scene under RootCanvas, so they need exactly one inventory
 * controller to exist there already.
 */
using System.Collections.Generic;
using System.Linq;
using caldadex.Assets.Scripts.Game.Inventory;
using caldadex.Assets.Scripts.UI.Invetnory;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// A scene with RPGSceneScope, the inventory screen's prefab, its description panels and an item
    /// view for every item name, as a scene file and the art would give them.
    /// </summary>
    public static class RpgScene
    {
        /// <summary>
        /// Build registers each of these names as an addressable key and picks a description type
        /// for it.
        /// </summary>
        public static readonly string[] ItemNames =
            { "Rogalic", "Bread", "Klukva", "Meat", "MeatSoup", "Moroshka", "TestWeapon", "Sun_Necklace", "Rune" };

        public static RPGSceneScope Build(params GameObject[] more)
        {
            foreach (string name in ItemNames)
            {
                // "TestWeapon" maps to Weapon, "Sun_Necklace" to Armor and "Rune" to
                // DebugDescription. Any other name, such as "Bread", maps to UsableItem.
                DescriptionType type = name == "TestWeapon" ? DescriptionType.Weapon
                    : name == "Sun_Necklace" ? DescriptionType.Armor
                    : name == "Rune" ? DescriptionType.DebugDescription
                    : DescriptionType.UsableItem;
                // Each item prefab is a RectTransform object carrying an Image, an ItemDescription
                // set to the chosen type, and an ItemView.
                Addressables.Register(name, Engine.Prefab(name, view =>
                {
                    view.AddComponent<Image>();
                    view.AddComponent<ItemDescription>().descriptionType = type;
                    view.AddComponent<ItemView>();
                }, typeof(RectTransform)));
            }
            // The scope is assigned inside the BuildScene callback, so Build returns whatever that
            // callback set.
            RPGSceneScope scope = null;
            Engine.BuildScene(() =>
            {
                var descriptions = new GameObject("DescriptionProvider", typeof(DescriptionViewProvider));
                // There is one panel prefab for each description type used by the item names.
                // Weapon and armor panels get their extra text areas.
                descriptions.GetComponent<DescriptionViewProvider>()._config = new List<DescriptionPair>
                {
                    Description<WeaponDescription>(DescriptionType.Weapon, "damageArea", "typeArea"),
                    Description<ArmorDescription>(DescriptionType.Armor, "magicArea", "physicalArea"),
                    Description<UsableDescription>(DescriptionType.UsableItem),
                    Description<DebugDescription>(DescriptionType.DebugDescription),
                };
                var creator = new GameObject("InventoryCreator", typeof(InventoryCreator));
                // The private prefab field is filled by name through Set with the generated
                // inventory prefab.
                creator.GetComponent<InventoryCreator>().Set("_prefab", InventoryPrefab());
                var stats = new GameObject("Stats", typeof(StatsView));
                // The Hp and Damage children give StatsView the text fields it writes to.
                stats.GetComponent<StatsView>().CurrentHP = stats.Child("Hp", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                stats.GetComponent<StatsView>().Damage = stats.Child("Damage", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                scope = new GameObject("RPGSceneScope", typeof(RPGSceneScope)).GetComponent<RPGSceneScope>();
                scope.descriptionViewProvider = descriptions.GetComponent<DescriptionViewProvider>();
                scope.colors = ScriptableObject.CreateInstance<DescriptionColors>();
                scope._defaultStats = new Stats(5, 10, 3, null, null);
                // The caller's objects are appended after these three, so all of them are injected
                // by the scope.
                scope.autoInjectGameObjects.AddRange(new[] { new GameObject("DescriptionCreator", typeof(DescriptionViewCreator)), creator, stats });
                scope.autoInjectGameObjects.AddRange(more);
            });
            return scope;
        }

        /// <summary>
        /// Builds a panel prefab named after T that holds T and Name and Description text children.
        /// It adds one extra text child per area name, assigned to the field of the same name. For
        /// example, WeaponDescription gets damageArea and typeArea.
        /// </summary>
        private static DescriptionPair Description<T>(DescriptionType type, params string[] areas) where T : NamedDecriptionView
        {
            GameObject prefab = Engine.Prefab(typeof(T).Name, panel =>
            {
                T view = panel.AddComponent<T>();
                TextMeshProUGUI Area(string name) => panel.UI(name, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                view.NameTextArea = Area("Name");
                view.Set("DescriptionArea", Area("Description"));
                foreach (string area in areas) view.Set(area, Area(area));
            }, typeof(RectTransform));
            return new DescriptionPair { type = type, descriptionObject = prefab };
        }

        /// <summary>
        /// Inventory layout: three necklace slots at x -300 with y 0, 100 and 200, and a weapon
        /// slot at (-300, -100). Ten backpack slots sit at y 0 with x 0 to 900, and three chest
        /// slots at y -300 with x 0 to 200. Every slot has a distinct position, which ViewOn relies
        /// on.
        /// </summary>
        private static GameObject InventoryPrefab() => Engine.Prefab("Inventory", root =>
        {
            InventoryController controller = root.AddComponent<InventoryController>();
            var equipment = new List<EquipmentSlotView>();
            var backpack = new List<SlotView>();
            var chest = new List<SlotView>();
            T Slot<T>(string name, float x, float y) where T : SlotView
            {
                GameObject slot = root.UI(name, typeof(Image), typeof(T));
                slot.transform.localPosition = new Vector3(x, y, 0f);
                return slot.GetComponent<T>();
            }
            for (int i = 0; i < 3; i++)
            {
                EquipmentSlotView necklace = Slot<EquipmentSlotView>("Necklace" + i, -300f, 100f * i);
                necklace.EquipmentCategory = EquipmentItemCategory.Necklace;
                equipment.Add(necklace);
            }
            // The weapon is added after the necklaces, so the equipment list holds necklaces 0 to
            // 2, then the weapon.
            EquipmentSlotView weapon = Slot<EquipmentSlotView>("Weapon", -300f, -100f);
            weapon.EquipmentCategory = EquipmentItemCategory.Weapon;
            equipment.Add(weapon);
            for (int i = 0; i < 10; i++) backpack.Add(Slot<SlotView>("Backpack" + i, 100f * i, 0f));
            for (int i = 0; i < 3; i++) chest.Add(Slot<SlotView>("Chest" + i, 100f * i, -300f));
            GameObject panel = root.UI("ActionPanel", typeof(ActionPanel));
            ActionPanel actions = panel.GetComponent<ActionPanel>();
            actions.UseButton = panel.UI("Use", typeof(Button)).GetComponent<Button>();
            actions.EquipButton = panel.UI("Equip", typeof(Button)).GetComponent<Button>();
            actions.DestroyButton = panel.UI("Destroy", typeof(Button)).GetComponent<Button>();
            GameObject chestView = root.UI("ChestView", typeof(ChestView));
            // Chest slots go only to ChestView, while backpack slots go to the controller.
            chestView.GetComponent<ChestView>().Set("_slotViews", chest);
            controller.Set("_equipmentSlotViews", equipment).Set("_slotViews", backpack);
            controller.ItemsCanvas = (RectTransform)root.UI("Items").transform;
            controller.DescriptionCanvas = (RectTransform)root.UI("Descriptions").transform;
            controller.actionPanel = actions;
            controller.chestView = chestView.GetComponent<ChestView>();
        }, typeof(RectTransform));

        /// <summary>
        /// GameObject.Find only sees an active RootCanvas. Single throws if there is not exactly
        /// one controller, inactive ones included.
        /// </summary>
        public static GameObject Inventory() => GameObject.Find("RootCanvas").GetComponentsInChildren<InventoryController>(true).Single().gameObject;

        /// <summary>
        /// The item view standing over the slot view of that name.
        /// </summary>
        public static GameObject ViewOn(string slot)
        {
            GameObject inventory = Inventory();
            // Single throws if no slot, or more than one, has that name.
            Vector3 position = inventory.GetComponentsInChildren<SlotView>(true).Single(s => s.name == slot).transform.position;
            // Returns the item view placed at the slot's world position, or null if none is there.
            // Two views at that position make SingleOrDefault throw.
            return inventory.GetComponentsInChildren<ItemView>(true).SingleOrDefault(v => v.transform.position == position)?.gameObject;
        }

        public static SlotView SlotNamed(string name) => Inventory().GetComponentsInChildren<SlotView>(true).Single(s => s.name == name);
    }
}
