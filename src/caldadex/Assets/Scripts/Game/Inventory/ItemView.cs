using caldadex.Assets.Scripts.UI.Invetnory;
using UnityEngine;
using UnityEngine.EventSystems;

namespace caldadex.Assets.Scripts.Game.Inventory
{
    /// <summary>
    /// The view of the item in one slot: hovering shows its description, a click opens the action
    /// panel, and dragging it onto another slot moves the item there.
    /// </summary>
    public class ItemView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private SlotView _slot;

        /// <summary>
        /// The view is placed over its slot.
        /// </summary>
        public void SetCurrentSlot(SlotView slot)
        {
            _slot = slot;
            transform.position = slot.transform.position;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            GetComponent<ItemDescription>().ShowDescription(_slot.GetSlot().GetItem());
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            GetComponent<ItemDescription>().Hide();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _slot.GetController().ShowActionPanel(_slot.GetSlot());
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            GetComponent<ItemDescription>().Hide();
        }

        public void OnDrag(PointerEventData eventData)
        {
            transform.position = eventData.position;
        }

        /// <summary>
        /// A move rebuilds the views of both slots, which replaces this one. A refused move, or a
        /// drop that misses a slot, puts the view back over its slot.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            GameObject target = eventData.pointerCurrentRaycast.gameObject;
            SlotView targetSlot = target == null ? null : target.GetComponentInParent<SlotView>();
            if (targetSlot != null && targetSlot != _slot && targetSlot.GetSlot() != null
                && _slot.GetController().Move(_slot.GetSlot(), targetSlot.GetSlot()))
            {
                return;
            }
            transform.position = _slot.transform.position;
        }
    }
}
