/*
 * Shows a context panel of item actions at the mouse cursor for one inventory slot. OpenPanel
 * records the slot, moves the panel to the cursor and reveals Destroy, plus Use for usable items.
 * The button handlers act on that recorded slot through the inventory controller and player stats,
 * then hide the panel. Init must supply the controller before Destroy is pressed. Moving the
 * pointer off the panel hides it and forgets the slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using VContainer;

namespace caldadex.Assets.Scripts.Game.Inventory
{
    public class ActionPanel : MonoBehaviour, IPointerExitHandler
    {
        public Button UseButton;
        public Button EquipButton;
        public Button DestroyButton;
        
        /// <summary>
        /// Added to the mouse position in screen units, so the default places the panel 5 units
        /// above the cursor.
        /// </summary>
        public Vector2 offset = new Vector2(0f, 5f);
        private RectTransform _rectTransform;
        private Canvas _canvas;
        private InventoryController _controller;
        [Inject] private PlayerStats _playerStats;
        /// <summary>
        /// Set by OpenPanel and cleared by HidePanel; the button handlers depend on it being set
        /// while the panel is visible.
        /// </summary>
        private ItemSlot _currentItemSlot;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _canvas = GetComponentInParent<Canvas>();
        }
        
        public void Init(InventoryController controller)
        {
            _controller = controller;
        }
        /// <summary>
        /// Hiding in Start deactivates the GameObject, which also runs OnDisable and detaches the
        /// button listeners until OpenPanel activates the panel again.
        /// </summary>
        private void Start()
        {
            HideButtons();
            HidePanel();
        }

        /// <summary>
        /// Paired with OnDisable, so the listeners are attached only while the panel is active and
        /// are re-added each time OpenPanel shows it.
        /// </summary>
        private void OnEnable()
        {
            DestroyButton.onClick.AddListener(DestroyItem);
            UseButton.onClick.AddListener(UseItem);
        }

        private void OnDisable()
        {
            DestroyButton.onClick.RemoveListener(DestroyItem);
            UseButton.onClick.RemoveListener(UseItem);
        }
        
        void UseItem()
        {
            UsableItem usableItem = _currentItemSlot.GetItem() as UsableItem;
            if (usableItem == null)
            {
                Debug.LogWarning("cannot use item");
                return;
            }
            
            _playerStats.UseItem(usableItem);
            // After the stats consume the item, the same slot goes to the controller's DestroyItem
            // and the panel is hidden.
            DestroyItem();
        }
        void DestroyItem()
        {
            _controller.DestroyItem(_currentItemSlot);
            HidePanel();
        }

        public void OpenPanel(ItemSlot itemSlot)
        {
            // An empty slot leaves the panel and the recorded slot exactly as they were.
            if (!itemSlot.IsUsed())
            {
                return;
            }
            _currentItemSlot = itemSlot;
            var item = itemSlot.GetItem();
            var mouse = Mouse.current;
            
            // Mouse.current is read directly, so a mouse device must be present here.
            SetPosition(mouse.position.ReadValue() + offset);
            // Every button is hidden first, so a Use button from the previous item does not carry
            // over. Destroy is then shown, and Use only for a UsableItem.
            HideButtons();
            gameObject.SetActive(true);
            DestroyButton.gameObject.SetActive(true);
            if (item is UsableItem)
            {
                UseButton.gameObject.SetActive(true);
            }
        }
        
        private void SetPosition(Vector2 screenPosition)
        {
            // In Screen Space - Camera mode the screen point is converted into the canvas's local
            // space through its camera. In the other modes, or without a parent canvas, the screen
            // position is assigned directly as the world position.
            if (_canvas != null && _canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                // Для Canvas в режиме Camera
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    _canvas.transform as RectTransform,
                    screenPosition,
                    _canvas.worldCamera,
                    out Vector2 localPoint);
            
                _rectTransform.localPosition = localPoint;
            }
            else
            {
                _rectTransform.position = screenPosition;
            }
        }

        public void HideButtons()
        {
            UseButton.gameObject.SetActive(false);
            EquipButton.gameObject.SetActive(false);
            DestroyButton.gameObject.SetActive(false);
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
            _currentItemSlot = null;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HidePanel();
        }
    }
}
