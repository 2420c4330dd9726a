/*
 * Places this UI element at the position that RootUI.GetSizeFromPercent returns for offset. This
 * happens once the root canvas is available after injection, and again on every rect size change.
 */
using LorraVia.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using VContainer;

public class UIPersentResizer : UIBehaviour
{
    private RootUI RootUI;
    public Vector2 offset;

    [Inject]
    public async void Init(RootUI rootUI)
    {
        RootUI = rootUI;
        await rootUI.GetCanvasAsync();
        UpdateSize();
    }


    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        Debug.Log("Resize");
        // Size changes can arrive before injection; until RootUI is set they are skipped.
        if (RootUI == null)
        {
            Debug.Log("Resize null");
            return;
        }
        UpdateSize();
    }

    public void UpdateSize()
    {
        Vector2 pos = RootUI.GetSizeFromPercent(offset.x, offset.y);
        Debug.Log($"New pos {pos}");
        gameObject.GetComponent<RectTransform>().localPosition = pos;
    }
}
