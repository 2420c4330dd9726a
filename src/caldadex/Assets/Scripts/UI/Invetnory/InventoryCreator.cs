/*
 * Builds the player's inventory UI and data when the container injects this component, and wires
 * both to the UI controller and an input toggle. Init instantiates the inventory prefab under the
 * root UI, fills a starting inventory, hands it to the prefab's InventoryController and registers
 * the instance. From then on the controller's open and closed events show and hide it. Start gives
 * the same inventory to PlayerStats, which requires that Init has run. OnDestroy unsubscribes,
 * closes an inventory left open and destroys the instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using VContainer;
using VContainer.Unity;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class InventoryCreator: MonoBehaviour
    {
        [SerializeField]private GameObject _prefab;
        private GameObject _instance;
        
        private Inventory _inventory;
        [Inject] private PlayerStats _stats;
        [Inject] private ItemGenerator _itemGenerator; 
        
        /// <summary>
        /// Created in Awake and enabled only while this component is enabled; its inventory action
        /// triggers the UI controller's toggle.
        /// </summary>
        private InputSystem_Actions _actions;
        private UIController _uiController;
        private InventoryController _inventoryController;

        private void Awake()
        {
            _actions = new InputSystem_Actions();
        }

        private void OnEnable()
        {
            _actions.Enable();
            // Paired with the removal in OnDisable, so a disabled creator does not react to the
            // inventory action.
            _actions.UI.Inventory.performed += OnInventoryToggle;
        }

        private void OnDisable()
        {
            _actions.Disable();
            _actions.UI.Inventory.performed -= OnInventoryToggle;
        }

        private void OnInventoryToggle(InputAction.CallbackContext context)
        {
            // A press is ignored while no UIController has been injected.
            if (_uiController != null)
            {
                _uiController.ToggleInventory();
            }
        }
        /// <summary>
        /// Runs during injection, so the inventory and the prefab instance exist only after the
        /// container has injected this component.
        /// </summary>
        [Inject]
        public void Init(LorraVia.Assets.Scripts.UI.RootUI rootUI, IObjectResolver objectResolver, UIController uiController)
        {
            _uiController = uiController;
            
            _instance = objectResolver.Instantiate(_prefab, rootUI.transform);
            _inventoryController = _instance.GetComponentInChildren<InventoryController>();
            // Starting equipment: three empty necklace slots and one weapon slot preloaded with
            // one generated weapon.
            List<EquipmentSlot> equipmentSlots = new()
            {
                new EquipmentSlot(EquipmentItemCategory.Necklace),
                new EquipmentSlot(EquipmentItemCategory.Necklace),
                new EquipmentSlot(EquipmentItemCategory.Necklace),
                new EquipmentSlot(EquipmentItemCategory.Weapon,
                    _itemGenerator.CreateWeaponItem(1, 1, 0), 1)
            };
            // Nine bag slots: the first holds one generated usable item and the other eight are
            // empty.
            List<ItemSlot> slots = new List<ItemSlot>()
            {
                new ItemSlot(_itemGenerator.CreateUsableItem(1, 2, 0), 1),
                new ItemSlot(),
                new ItemSlot(),
                new ItemSlot(),
                new ItemSlot(),
                new ItemSlot(),
                new ItemSlot(),
                new ItemSlot(),
                new ItemSlot(),
            };
            
            _inventory = new Inventory(equipmentSlots, slots);
            
            _inventoryController.Init(_inventory);
            
            // After registration, the open and closed events drive ShowInventory and Hide on the
            // controller.
            _uiController.RegisterInventory(_instance);
            _uiController.OnInventoryOpened += OnInventoryOpened;
            _uiController.OnInventoryClosed += OnInventoryClosed;
        }
        
        private void OnInventoryOpened()
        {
            _inventoryController.ShowInventory();
            Debug.Log("Inventory shown");
        }

        private void OnInventoryClosed()
        {
            _inventoryController.Hide();
            Debug.Log("Inventory hidden");
        }
        void Start()
        {
            _stats.SetInventory(_inventory);
        }
        
        private void OnDestroy()
        {
            if (_uiController != null)
            {
                _uiController.OnInventoryOpened -= OnInventoryOpened;
                _uiController.OnInventoryClosed -= OnInventoryClosed;
                
                // Closing here means UIController does not go on reporting an open inventory once
                // this instance is destroyed.
                if (_uiController.IsInventoryOpen)
                {
                    _uiController.CloseInventory();
                }
            }
            
            if (_instance != null)
            {
                Destroy(_instance);
            }
        }
        
    }
}
