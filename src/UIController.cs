/*
 * Plain class that coordinates three UI states: the registered pause menu, the registered
 * inventory and the chest currently shown. Each open and close method changes visibility and
 * raises the matching event, and the pause pair also sets Time.timeScale to 0 or 1. Escape and
 * CloseAll work from the innermost state outward: chest, then inventory, then pause.
 */
using System;
using UnityEngine;

    public class UIController
    {
        private GameObject _pauseMenu;
        private GameObject _inventory;
        private ChestView _currentChest;

        public event Action OnPauseOpened;
        public event Action OnPauseClosed;
        public event Action OnInventoryOpened;
        public event Action OnInventoryClosed;
        public event Action OnChestOpened;
        public event Action OnChestClosed;

        /// <summary>
        /// The open flags read each object's own active state, so a menu hidden by other code also
        /// counts as closed here.
        /// </summary>
        public bool IsPauseOpen => _pauseMenu != null && _pauseMenu.activeSelf;
        public bool IsInventoryOpen => _inventory != null && _inventory.activeSelf;
        public bool IsChestOpen => _currentChest != null && _currentChest.IsOpen();

        public void RegisterPauseMenu(GameObject pauseMenu)
        {
            _pauseMenu = pauseMenu;
            // Registering an object hides it, so every registered menu starts closed.
            _pauseMenu.SetActive(false);
        }

        public void RegisterInventory(GameObject inventory)
        {
            _inventory = inventory;
            _inventory.SetActive(false);
        }

        public void OpenPause()
        {
            // Until RegisterPauseMenu has run, opening or closing the pause menu does nothing.
            if (_pauseMenu == null) return;
            
            _pauseMenu.SetActive(true);
            Time.timeScale = 0f;
            OnPauseOpened?.Invoke();
            Debug.Log("Pause opened");
        }

        public void ClosePause()
        {
            if (_pauseMenu == null) return;
            
            _pauseMenu.SetActive(false);
            Time.timeScale = 1f;
            OnPauseClosed?.Invoke();
            Debug.Log("Pause closed");
        }

        public void TogglePause()
        {
            if (IsPauseOpen)
                ClosePause();
            else
                OpenPause();
        }

        public void OpenInventory()
        {
            if (_inventory == null) return;
            
            _inventory.SetActive(true);
            OnInventoryOpened?.Invoke();
            Debug.Log("Inventory opened");
        }

        public void CloseInventory()
        {
            if (_inventory == null) return;
            
            // While a chest is open, closing the inventory only closes the chest; a second call
            // closes the inventory itself.
            if (IsChestOpen)
            {
                CloseChest();
                return;
            }
            
            _inventory.SetActive(false);
            OnInventoryClosed?.Invoke();
            Debug.Log("Inventory closed");
        }

        public void ToggleInventory()
        {
            if (IsInventoryOpen)
                CloseInventory();
            else
                OpenInventory();
        }

        public void OpenChest(ChestView chestView, Inventory inventory)
        {
            if (chestView == null) return;
            
            chestView.Show(inventory);
            // The chest is recorded after Show, and from then on IsChestOpen depends on that
            // chest's own IsOpen.
            _currentChest = chestView;
            OnChestOpened?.Invoke();
            Debug.Log("Chest opened");
        }

        public void CloseChest()
        {
            if (_currentChest == null) return;
            
            _currentChest.Hide();
            _currentChest = null;
            OnChestClosed?.Invoke();
            Debug.Log("Chest closed");
        }

        public void OnEscapePressed()
        {
            // Example: with both the inventory and a chest open, the first Escape closes the
            // chest, the second closes the inventory, and a third opens the pause menu.
            if (IsChestOpen)
                CloseChest();
            else if (IsInventoryOpen)
                CloseInventory();
            else if (IsPauseOpen)
                ClosePause();
            else
                OpenPause();
        }

        public void CloseAll()
        {
            if (IsChestOpen) CloseChest();
            // CloseChest has already cleared the chest at this point, so this call hides the
            // inventory instead of stopping at the chest.
            if (IsInventoryOpen) CloseInventory();
            if (IsPauseOpen) ClosePause();
        }
    }
