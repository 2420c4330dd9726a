/*
 * Shows a given Inventory in a fixed set of slot views through an InventoryController, and hides
 * by resetting those slots and deactivating its GameObject. Init must run before Show. Visibility
 * is the GameObject's active state, and OnViewClosed fires on every real hide, which is what Chest
 * listens to in order to mark itself closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using caldadex.Assets.Scripts.Game.Inventory;

public class ChestView : MonoBehaviour
{
    [SerializeField] private List<SlotView> _slotViews;
    
    private Inventory _currentInventory;
    private InventoryController _inventoryController;
    
    private bool _isInitialized;
    
    public event Action OnViewOpened;
    public event Action OnViewClosed;

    private void Awake()
    {
        // The view starts hidden; the controller may not be set yet, so Hide reaches it through a
        // null-conditional call.
        Hide();
    }

    public void Init(InventoryController inventoryController)
    {
        _inventoryController = inventoryController;
        _isInitialized = true;
    }

    public void Show(Inventory inventory)
    {
        if (!_isInitialized)
        {
            Debug.LogError("ChestView not initialized! Call Init() first.");
            return;
        }

        if (inventory == null)
        {
            Debug.LogError("Cannot show chest with null inventory");
            return;
        }

        // Showing the same inventory again while visible does nothing. A different inventory first
        // goes through Hide, which raises OnViewClosed for whoever opened the previous one.
        if (_currentInventory == inventory && gameObject.activeSelf)
        {
            Debug.Log("Chest already showing this inventory");
            return;
        }

        if (_currentInventory != null)
        {
            Hide();
        }

        Debug.Log("Show chest");

        _currentInventory = inventory;

        _inventoryController.SyncView(_currentInventory,
            new List<EquipmentSlotView>(),  // Сундук использует только слоты
            _slotViews);
        _inventoryController.ShowInventory();

        gameObject.SetActive(true);
        
        OnViewOpened?.Invoke();
    }

    public void Hide()
    {
        // Hiding an inactive view returns early, so OnViewClosed is not raised for it.
        if (!gameObject.activeSelf)
        {
            Debug.Log("Chest already hidden");
            return;
        }

        Debug.Log("Hide chest");

        foreach (SlotView slotView in _slotViews)
        {
            if (slotView != null)
            {
                slotView.Reset();
            }
        }

        _inventoryController?.Hide();

        _currentInventory = null;
        gameObject.SetActive(false);
        
        OnViewClosed?.Invoke();
    }

    public bool IsOpen()
    {
        return gameObject.activeSelf;
    }

    public Inventory GetCurrentInventory()
    {
        return _currentInventory;
    }

    private void OnDestroy()
    {
        // Clears every subscriber held by both events.
        OnViewOpened = null;
        OnViewClosed = null;
    }
}
