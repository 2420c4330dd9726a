/*
 * Connects an Inventory model to Unity slot views and moves items between slots. Init stores the
 * inventory, sets up the description canvas, action panel and chest view, and registers the panel
 * and chest view with injected providers. It then calls SyncView, which pairs each model slot with
 * a view and starts item-view creation for occupied slots. The injected providers must be filled
 * before Init runs, and Init must run before PutFromInventoryAsync.
 */
using System;
using caldadex.Assets.Scripts.Game.Inventory;
using caldadex.Assets.Scripts.UI.Invetnory;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using VContainer;

public class InventoryController : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init; PutFromInventoryAsync reads it.
    /// </summary>
    Inventory _inventory;

    [SerializeField] List<EquipmentSlotView> _equipmentSlotViews;
    [SerializeField] List<SlotView> _slotViews;
    public RectTransform ItemsCanvas;
    public RectTransform DescriptionCanvas;
    public ActionPanel actionPanel;
    public ChestView chestView;


    [Inject]
    InventorySlotViewProvider _slotViewProvider;

    [Inject]
    DescriptionViewProvider _descriptionProvider;

    [Inject]
    ActionPanelProvider _panelProvider;

    [Inject]
    ChestViewProvider _chestProvider;

    public void Init(Inventory inventory)
    {
        _inventory = inventory;
        _descriptionProvider.Init(DescriptionCanvas);

        actionPanel.Init(this);
        chestView.Init(this);
        _panelProvider.RegisterPanel(actionPanel);
        _chestProvider.RegisterChestView(chestView);

        SyncView(_inventory, _equipmentSlotViews, _slotViews);
    }

    public void ShowActionPanel(ItemSlot slot)
    {
        actionPanel.OpenPanel(slot);
    }

    /// <summary>
    /// Returns the first view of the requested category. With needFree, occupied views are logged
    /// and skipped, so null means either no view of that category exists or every such view is
    /// occupied.
    /// </summary>
    public EquipmentSlotView GetEquipmentSlotByCategory(EquipmentItemCategory type, bool needFree = false)
    {
        foreach (var view in _equipmentSlotViews)
        {
            if (view.EquipmentCategory == type)
            {
                if (needFree && view.IsUsed())
                {
                    Debug.Log("has used");
                }
                else
                {
                    return view;
                }
            }
        }

        return null;
    }

    public void SyncView(Inventory inventory, List<EquipmentSlotView> equipmentSlotViews, List<SlotView> slotViews)
    {
        Debug.Log($"SyncView {inventory.EquipmentSlots.Count}");

        // Compares only the total counts. A shortage within one category still passes this check
        // and throws later, when no matching view is found.
        if (equipmentSlotViews.Count < inventory.equipmentSlotsSize())
        {
            throw new ArgumentException(
                $"Not enough slots. Has {equipmentSlotViews.Count} but need {inventory.equipmentSlotsSize()}");
        }

        foreach (var equipmentSlot in inventory.EquipmentSlots)
        {
            EquipmentSlotView choosed = null;
            foreach (var view in equipmentSlotViews)
            {
                // Only views whose GetSlot() is null qualify. Two equipment slots of the same
                // category therefore need two views of that category.
                if (equipmentSlot.GetEquipmentCategory() == view.EquipmentCategory && view.GetSlot() == null)
                {
                    choosed = view;
                    view.Init(this, equipmentSlot, ItemsCanvas);
                    break;
                }
            }

            if (choosed == null)
            {
                throw new Exception($"No slot for {equipmentSlot.GetType()} {equipmentSlot.GetEquipmentCategory()}");
            }

            if (equipmentSlot.IsUsed())
            {
                // Forget starts the async creation without awaiting it, so SyncView can return
                // before the item views exist.
                choosed.CreateItemViewAsync(equipmentSlot.GetItem()).Forget();
            }
        }

        // Item slots take unbound views in list order. There is no count check up front, so
        // running out of views throws the exception below.
        foreach (var itemSlot in inventory.ItemSlots)
        {
            SlotView choosed = null;
            foreach (var view in slotViews)
            {
                if (view.GetSlot() == null)
                {
                    choosed = view;
                    view.Init(this, itemSlot, ItemsCanvas);
                    break;
                }
            }

            if (choosed == null)
            {
                throw new Exception($"No slot for slot {itemSlot}");
            }

            if (itemSlot.IsUsed())
            {
                choosed.CreateItemViewAsync(itemSlot.GetItem()).Forget();
            }
        }

        OffUnusedSlots();
    }

    /// <summary>
    /// Hides only item slot views that were left unbound. Equipment views stay active.
    /// </summary>
    public void OffUnusedSlots()
    {
        foreach (var slot in _slotViews)
        {
            if (slot.GetSlot() == null)
            {
                slot.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Awaits each prefab lookup one after another. If an equipment slot has no free view of its
    /// category, it throws with every view's category and used flag.
    /// </summary>
    public async Task PutFromInventoryAsync()
    {
        foreach (var equipmentSlot in _inventory.EquipmentSlots)
        {
            var slotView = GetEquipmentSlotByCategory(equipmentSlot.GetEquipmentCategory(), needFree: true);
            if (slotView == null)
            {
                string hasString = "Has: ";

                foreach (var equipmentSlotView in _equipmentSlotViews)
                {
                    hasString += equipmentSlotView.EquipmentCategory.ToTagName() + "is" +
                                 equipmentSlotView.IsUsed().ToString() + "\n";
                }

                throw new ArgumentException($"no slot for {equipmentSlot.GetEquipmentCategory()}. {hasString}");
            }

            if (equipmentSlot.IsUsed())
            {
                var prefab = await _slotViewProvider.FindByNameAsync(equipmentSlot.GetItem().InternalName);
                slotView.CraeteItemView(prefab);
            }
        }
    }

    public void DestroyItem(ItemSlot itemSlot)
    {
        itemSlot.Clean();
    }

    /// <summary>
    /// Returns false and changes nothing if the target cannot take the source item. If the target
    /// is occupied, the source must also accept the target's item before the two are swapped.
    /// </summary>
    public bool Move(ItemSlot itemSlot, ItemSlot targetSlot)
    {
        // Item and count are read before any Clean call, so they are still available when placed
        // into the target.
        var item = itemSlot.GetItem();
        var count = itemSlot.Count();

        if (!targetSlot.CanPut(item))
        {
            return false;
        }

        if (targetSlot.IsUsed())
        {
            if (!itemSlot.CanPut(targetSlot.GetItem()))
            {
                return false;
            }

            itemSlot.Clean();
            // The target's item and count are read here before the target is cleaned on the next
            // line. Reversing these steps would lose the target's contents.
            itemSlot.SetItem(targetSlot.GetItem(), targetSlot.Count());
            targetSlot.Clean();
            targetSlot.SetItem(item, count);
            return true;
        }
        else
        {
            // Into an empty target, the item is placed first and only then is the source cleared.
            targetSlot.SetItem(item, count);
            itemSlot.Clean();
            return true;
        }
    }

    /// <summary>
    /// Showing and hiding toggle the whole GameObject, including every slot view under it.
    /// </summary>
    internal void ShowInventory()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
