/*
 * Holds the root canvas and lets callers wait for it. Awake caches the Canvas and completes a
 * completion source, so GetCanvasAsync returns at once after Awake and otherwise waits until Awake
 * runs. GetSizeFromPercent scales the canvas RectTransform size by percentages.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace LorraVia.Assets.Scripts.UI
{
    public class RootUI : MonoBehaviour
    {
        private Canvas rootCanvas;

        
        UniTaskCompletionSource _canvasReady = new();

        void Awake()
        {
            rootCanvas = GetComponent<Canvas>();
            _canvasReady.TrySetResult();
        }
        
        /// <summary>
        /// Returns null until Awake has run; use GetCanvasAsync when the call may come earlier.
        /// </summary>
        public Canvas RootCanvas()
        {
            return rootCanvas;
        }

        public async UniTask<Canvas> GetCanvasAsync()
        {
            await _canvasReady.Task;
            return rootCanvas;
        }

        public Vector2 GetSizeFromPercent (float widthPercent, float heightPercent)
        {
            if (rootCanvas == null)
            {
                Debug.LogWarning("Root canvas not inti");
                return Vector2.zero;
            }
            
            var canvasRect = rootCanvas.GetComponent<RectTransform>();
            Vector2 canvasSize = canvasRect.sizeDelta;
            
            // Percentages run from 0 to 100: for a 1920×1080 canvas, 50 and 25 give 960×270.
            float targetWidth = canvasSize.x * (widthPercent / 100f);
            float targetHeight = canvasSize.y * (heightPercent / 100f);
            
            return new Vector2(targetWidth, targetHeight);
        }
    }
}
