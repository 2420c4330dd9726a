/*
 * A dialog window that follows a scene target: each frame it projects the target's current world
 * position through the main camera and converts that screen point into its parent's local space.
 * Update does nothing until Init supplies a target.
 */
using TMPro;
using UnityEngine;

public class WorldDialogWindow : DialogWindowBase
{
    [SerializeField]
    TextMeshProUGUI nameField;
    CreateWorldDialogWindow _target;
    RectTransform rectTransform;

    public void Init(CreateWorldDialogWindow target)
    {
        _target = target;
    }
 
    protected override void Awake()
    {
        base.Awake();
        nameField.SetText("");
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (_target == null || rectTransform == null) return;
        
        rectTransform.anchoredPosition = GetCanvasPosition();
    }

    Vector2 GetCanvasPosition()
    {
        var worldPos = Camera.main.WorldToScreenPoint(_target.CurrentPosition());
        // A null camera is what Unity expects for an overlay canvas; the parent must be a
        // RectTransform.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent as RectTransform, worldPos, null, out Vector2 localPos);
        return localPos;
    }

    public override void SetName(string namePerson)
    {
        nameField.SetText(namePerson);
    }
}
