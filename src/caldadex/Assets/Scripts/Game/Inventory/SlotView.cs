/*
 * Displays the item held by one inventory slot. Init binds the view to a slot and listens to its
 * change event. Each change either clears the view, or loads the prefab named by the item's
 * InternalName, instantiates it through the container under the items canvas and attaches it with
 * SetItemView. Reset and OnDestroy detach the view from the slot.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using VContainer;
using VContainer.Unity;

namespace caldadex.Assets.Scripts.Game.Inventory
{
    public class SlotView : MonoBehaviour
    {
        [Inject] private IObjectResolver _container;
        
        private GameObject _itemInstance;
        private InventoryController _controller;
        private ItemSlot _slot;
        private Image image;
        private RectTransform _itemsCanvas;
        [Inject] private InventorySlotViewProvider _slotViewProvider;
        /// <summary>
        /// Applied as the sibling index in Awake, which sets this slot's draw order among its
        /// siblings.
        /// </summary>
        private int sortIndex = 5;
        
        public void Init(InventoryController controller, ItemSlot slot, RectTransform itemsCanvas)
        {
            _controller = controller;
            _slot = slot;
            _itemsCanvas = itemsCanvas;
            // Reset is what unsubscribes, so it must run before this view is bound to another
            // slot.
            _slot.OnSlotChanged += UpdateView;
        }

        public void Reset()
        {
            // Unsubscribing comes before the slot reference is cleared, because Unsub needs _slot
            // to reach the event.
            Unsub();
            CleanSlot();
            _controller = null;
            _slot = null;
            _itemsCanvas = null;
            _itemInstance = null;
        }

        private void OnDestroy()
        {
            Unsub();
        }

        private void Unsub()
        {
            if(_slot!=null)
                _slot.OnSlotChanged -= UpdateView;
        }
        
        private void Awake()
        {
            image = GetComponent<Image>();
            transform.SetSiblingIndex(sortIndex);
        }

        private void UpdateView(Item item, int count)
        {
            if(item == null)
            {
                CleanSlot();
                return;
            }
            // Forget makes the load fire-and-forget: UpdateView returns before the view exists,
            // and exceptions from the lookup go to UniTask's unhandled-exception handling rather
            // than to this slot.
            CreateItemViewAsync(item).Forget();
        }

        public ItemSlot GetSlot()
        {
            return _slot;
        }

        /// <summary>
        /// Reports whether a view object is shown, not whether the slot holds an item; while a load
        /// is pending this is still false.
        /// </summary>
        public bool IsUsed()
        {
            return _itemInstance != null;
        }

        public virtual async UniTask CreateItemViewAsync(Item item)
        {
            var prefab = await _slotViewProvider.FindByNameAsync(item.InternalName);
            SetItemView(_container.Instantiate(prefab, _itemsCanvas));
        }
        
        public virtual void CraeteItemView(GameObject prefab)
        {
            SetItemView(_container.Instantiate(prefab, _itemsCanvas));
        }
        
        public virtual bool CanPut(GameObject viewGO)
        {
            return !IsUsed();
        }

        /// <summary>
        /// An existing view is destroyed first, so in the base class CanPut then passes. An
        /// override of CanPut can still reject the view and raise the exception.
        /// </summary>
        public virtual void SetItemView(GameObject viewGO)
        {
            if (_itemInstance != null)
            {
                CleanSlot();
            }

            if (!CanPut(viewGO))
            {
                throw new Exception("Cannot put in slot");
            }
            _itemInstance = viewGO;
            var rect = _itemInstance.GetComponent<RectTransform>();
            // Reparenting also covers views instantiated elsewhere and passed in. The object needs
            // RectTransform and ItemView components, or the next lines throw.
            rect.SetParent(_itemsCanvas);
            _itemInstance.GetComponent<ItemView>().SetCurrentSlot(this);
            _itemInstance.SetActive(true);
        }

        public void CleanSlot()
        {
            // Unity defers the destruction to the end of the frame, but the reference is cleared
            // at once, so IsUsed turns false immediately.
            Destroy(_itemInstance);
            _itemInstance = null;
        }
        
        public InventoryController GetController()
        {
            return _controller;
        }
    }
}
