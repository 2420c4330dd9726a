/*
 * Generates random items of three kinds: food from a fixed name list, a weapon built from a
 * template, and equipment built from hard-coded configs with preset modifiers. Every kind also
 * gets stat modifiers from CreateMods, which draws them from the injected ModifierBank's good, bad
 * and super-good configs. CreateRandomItem picks the kind with one roll. GenTest asks the injected
 * generator for one equipment item at start and logs it.
 */
using System.Collections.Generic;
using UnityEngine;
using VContainer;
using VContainer.Unity;

/// <summary>
/// Needs VContainer to inject itemGenerator before Start; the item is created with the default
/// counts, so it gets one good random modifier.
/// </summary>
public class GenTest: MonoBehaviour
{
    [Inject]
    ItemGenerator itemGenerator;

    void Start()
    {
        EquipmentItem item = itemGenerator.CreateEquipmentItem();
        Debug.LogWarning("create: " + item.ToString());
    }
}


public class ItemGenerator
{
    /// <summary>
    /// Filled by field injection, so a generator made with new outside the container has no bank,
    /// and CreateMods throws for any nonzero count.
    /// </summary>
    [Inject]
    ModifierBank bank;
    public List<string> usable_items;

    /// <summary>
    /// Equipment templates; with the eleven set up in the constructor, CreateEquipmentItem picks
    /// each with a chance of 1 in 11.
    /// </summary>
    public List<EquipmentConfig> equipment_items;

    public List<string> weapon_items;
    /// <summary>
    /// Built once from weapon_items in the constructor; editing weapon_items later does not change
    /// these templates.
    /// </summary>
    public List<WeaponItem> weaponItems;

    /// <summary>
    /// One equipment template: name, category and preset modifiers. CreateEquipmentItem rolls every
    /// preset entry and never reads its dropChance, so the zero weights here do not drop any entry.
    /// </summary>
    public class EquipmentConfig
    {
        public string Name;
        public EquipmentItemCategory Category;
        public List<ModifierConfig.ModifierEntry> PresetModifier;
        public EquipmentConfig(string Name, EquipmentItemCategory category, List<ModifierConfig.ModifierEntry> PresetModifier){
            this.Name = Name;
this.Category = category;
            this.PresetModifier = PresetModifier;
        }
    }

    public ItemGenerator()
    {
        // Six food names, each chosen with a chance of 1 in 6 by CreateUsableItem.
        usable_items = new List<string> { "Rogalic" , "Bread", "Klukva", "Meat", "MeatSoup", "Moroshka" };
        // className holds typeof(...).ToString(), the full type name, which is the same form
        // CreateEquipmentItem compares when looking for physical and magic protection.
        // Single-modifier necklaces roll 4 to 6; Arrow_end_Necklace rolls three modifiers of 1 to
        // 2 each.
        equipment_items = new List<EquipmentConfig> {
            new EquipmentConfig(
                Name: "Sun_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(MaxHPModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Shaman_rock_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(MagicProtectionModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Bear_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(PhysicalProtectionModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Pisets_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(SpeedModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Moon_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(BlackMagicProtectionModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Shaman_pod_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(IntelligenceProtectionModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Orel_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(ChaosProtectionModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Crown_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(IntelligenceModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Jin_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(BlackMagicModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Wolf_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(ChaosModifier).ToString(), minValue: 4, maxValue: 6, dropChance: 0)
                }
            ),
            new EquipmentConfig(
                Name: "Arrow_end_Necklace",
                category: EquipmentItemCategory.Necklace,
                PresetModifier: new List<ModifierConfig.ModifierEntry>{
                    new ModifierConfig.ModifierEntry(typeof(IntelligenceModifier).ToString(), minValue: 1, maxValue: 2, dropChance: 0),
                    new ModifierConfig.ModifierEntry(typeof(BlackMagicModifier).ToString(), minValue: 1, maxValue: 2, dropChance: 0),
                    new ModifierConfig.ModifierEntry(typeof(ChaosModifier).ToString(), minValue: 1, maxValue: 2, dropChance: 0)
                }
            ),
        };



        // With only this name, CreateWeaponItem has one template to copy.
        weapon_items  = new List<string> { "TestWeapon" };
        // One template per weapon name; CreateWeaponItem copies one of them.
        weaponItems = weapon_items.ConvertAll(name => new WeaponItem(name, new List<ItemTag> { ItemTag.Equipment },
            new AttackData(1, AttackType.Chaos, 1, 5, name)));
    }

    /// <summary>
    /// Draws goodCount modifiers from basicGood, then badCount from basicBad, then superGoodCount
    /// from superGood, so the list keeps that order. Zero or negative counts add nothing, and a
    /// null from a config with no usable entries is added as is; the defaults give a one-element
    /// list.
    /// </summary>
    public List<StatModifier> CreateMods(int goodCount = 1, int badCount = 0, int superGoodCount = 0)
    {
        var modifiers = new List<StatModifier>();
        for (int i = 0; i < goodCount; i++)
        {
            modifiers.Add(bank.basicGood.GetRandomModifier());
        }
        for (int i = 0; i < badCount; i++)
        {
            modifiers.Add(bank.basicBad.GetRandomModifier());
        }
        for (int i = 0; i < superGoodCount; i++)
        {
            modifiers.Add(bank.superGood.GetRandomModifier());
        }
        return modifiers;
    }

    public UsableItem CreateUsableItem(int goodCount = 1, int badCount = 0, int superGoodCount = 0)
    {
        // The int Random.Range excludes its max, so the index runs from 0 to Count - 1; an empty
        // list would make the lookup throw.
        var name = usable_items[Random.Range(0, usable_items.Count)];
        var modifiers = CreateMods(goodCount, badCount, superGoodCount);
        // Every food item also gets an HpModifier of 1 to 19, since the int max of 20 is excluded.
        modifiers.Add(new HpModifier(Random.Range(1, 20)));
        return new UsableItem(name, new List<ItemTag> {ItemTag.Food }, modifiers);
    }

    public WeaponItem CreateWeaponItem(int goodCount = 1, int badCount = 0, int superGoodCount = 0)
    {
        // Builds a new WeaponItem from a uniformly picked template and adds the rolled modifiers
        // to that new item.
        var item = new WeaponItem(weaponItems[Random.Range(0, weaponItems.Count)]);

        var modifiers = CreateMods(goodCount, badCount, superGoodCount);

        foreach (var modifier in modifiers)
        {
            item.AddModifier(modifier);
        }
        return item;
    }

    public Item CreateRandomItem(int goodCount = 1, int badCount = 0, int superGoodCount = 0)
    {
        // The float Random.Range includes both ends. Below 0.2 gives a weapon (20%), 0.2 to below
        // 0.5 gives equipment (30%), and the rest gives food (50%); a roll of 0.35 fails the first
        // test and passes the second, giving equipment.
        var choice = Random.Range(0f, 1f);

        if (choice < 0.2f)
        {
            return CreateWeaponItem(goodCount, badCount, superGoodCount);
        }
        if (choice < 0.5f)
        {
            return CreateEquipmentItem(goodCount, badCount, superGoodCount);
        }

        return CreateUsableItem(goodCount, badCount, superGoodCount);
    }

    /// <summary>
    /// The final stat list holds the template's presets in order, then the random modifiers, then a
    /// base physical and a base magic protection for whichever of the two the presets lack.
    /// </summary>
    public EquipmentItem CreateEquipmentItem(int goodCount = 1, int badCount = 0, int superGoodCount = 0)
    {
        var cfg = equipment_items[Random.Range(0, equipment_items.Count)];
        var presetProtections = new List<StatModifier>();
        var randomModifiers = CreateMods(goodCount, badCount, superGoodCount);

        // Set only from the presets, so a protection among the random modifiers does not stop the
        // base one being added.
        bool hasPhysicalProt = false;
        bool hasMagicProt = false;

        foreach (var entry in cfg.PresetModifier)
        {
            // The int Random.Range excludes its max, so 1 is added to include maxValue, as
            // ModifierConfig does: min 4 / max 6 gives 4, 5 or 6.
            var value = Random.Range(entry.minValue, entry.maxValue + 1);
            if (entry.className == typeof(PhysicalProtectionModifier).ToString())
                hasPhysicalProt = true;
            if (entry.className == typeof(MagicProtectionModifier).ToString())
                hasMagicProt = true;

            presetProtections.Add(StatModifierFactory.CreateModifier(entry.className, value));
        }

        foreach (var entry in randomModifiers)
        {
            presetProtections.Add(entry);
        }

        // Добавление базовой защиты, если нужно
        if (!hasPhysicalProt)
            presetProtections.Add(new PhysicalProtectionModifier(Random.Range(0, 2)));

        // Random.Range(0, 2) gives 0 or 1. For example, Bear_Necklace already has physical
        // protection, so it gets only a base magic protection of 0 or 1.
        if (!hasMagicProt)
            presetProtections.Add(new MagicProtectionModifier(Random.Range(0, 2)));

        // The item keeps this list itself as its stat modifiers.
        return new EquipmentItem(
            name: cfg.Name,
            item_tags: new List<ItemTag> { ItemTag.Equipment },
            category: cfg.Category,
            statModifiers: presetProtections
        );
    }
}
