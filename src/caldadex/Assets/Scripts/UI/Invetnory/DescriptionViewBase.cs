/*
 * Makes a description panel that follows the mouse while it is shown. Awake hides it and caches
 * its RectTransform, parent Canvas and the current mouse. Show and Hide only toggle it active.
 * Update repositions it every frame beside the cursor, on the side facing the screen centre.
 */
using UnityEngine;
using UnityEngine.InputSystem;
namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class DescriptionViewBase : MonoBehaviour
    {
        [Header("Position Settings")]
        [SerializeField]
        protected Vector2 _defaultOffset = new Vector2(15f, -15f); // смещение от курсора

        protected RectTransform _rectTransform;
        protected Canvas _canvas;
        protected Mouse _mouse;

        public void Awake()
        {
            gameObject.SetActive(false);
            _rectTransform = GetComponent<RectTransform>();
            _canvas = GetComponentInParent<Canvas>();
            _mouse = Mouse.current;
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void Show(Item model, string name, string description)
        {
            gameObject.SetActive(true);
        }

        private void Update()
        {
            // The mouse is cached once in Awake, so no mouse at that moment means the panel never
            // moves.
            if (gameObject.activeSelf != true || _mouse == null) return;
            UpdatePosition();
        }

        public void UpdatePosition()
        {
            if (_rectTransform == null) return;

            // 1. Получить позицию курсора и размер объекта
            Vector2 mousePos = _mouse.position.ReadValue();
            Vector2 objectSize = GetObjectSize();

            // 2. Рассчет смещения в зависимости от края экрана
            Vector2 offset = _defaultOffset;
            // Half the scaled size is added so the offset clears the panel's extent as well. For
            // example, a 200x100 panel with the default (15, -15) gives (115, 35).
            offset.x += objectSize.x / 2;
            offset.y += objectSize.y / 2;

            // Корректировка смещения, чтобы не выходить за экран
            if (mousePos.x > Screen.width / 2) offset.x = -offset.x;
            if (mousePos.y > Screen.height / 2) offset.y = -offset.y;

            // 3. Установить новую позицию
            SetPosition(mousePos + offset);
        }

        // ---------------- helpers ----------------

        private Vector2 GetObjectSize()
        {
            if (_rectTransform == null) return Vector2.zero;

            Vector2 baseSize = _rectTransform.rect.size;
            Vector2 scale = _rectTransform.lossyScale;
            // Abs keeps the size positive when the panel is mirrored by negative scale.
            return new Vector2(baseSize.x * Mathf.Abs(scale.x), baseSize.y * Mathf.Abs(scale.y));
        }

        private void SetPosition(Vector2 screenPosition)
        {
            // Screen Space Camera canvases need the screen point converted to canvas-local
            // coordinates. Other modes take the screen position directly as the world position.
            if (_canvas != null && _canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                Vector2 localPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    _canvas.transform as RectTransform,
                    screenPosition,
                    _canvas.worldCamera,
                    out localPoint);
                _rectTransform.localPosition = localPoint;
            }
            else
            {
                _rectTransform.position = screenPosition;
            }
        }
    }
}
