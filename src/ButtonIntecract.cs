/*
 * Pressable button that drives a list of scene objects through their IActivatable components.
 * Start resolves those components once, then applies the serialized starting state. Interact
 * presses the button: Activate disables its collider, swaps the sprite, activates every resolved
 * target and plays a click. Deactivate re-enables the collider, restores the sprite and
 * deactivates the targets.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(BoxCollider2D))]
public class ButtonIntecract : MonoBehaviour, IInteractable
{
    [SerializeField]
    private List<GameObject> _activatableObject;

    [SerializeField]
    private Sprite _activeSprite;

    [SerializeField]
    private Sprite _deactiveSprire;

    [SerializeField]
    private bool _isPressed;

    private SpriteRenderer _spriteRenderer;
    private List<IActivatable> _activatable;
    private BoxCollider2D _boxCollider;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    private void Start()
    {
        _activatable = new List<IActivatable>();

        foreach(var curObj in _activatableObject)
        {
            // An object without an IActivatable is logged with itself as context and skipped, so
            // the remaining targets still respond.
            if(curObj.TryGetComponent<IActivatable>(out var activatble))
            {
                _activatable.Add(activatble);
            }
            else
            {
                Debug.LogError("Объект не имеет комонента IActivatable",curObj);
            }
        }

        // The target list must be built before this call, because Activate and Deactivate iterate
        // it.
        if (_isPressed)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }

    public void Interact()
    {
        if (!_isPressed)
        {
            Activate();
        }
    }

    public void Activate()
    {
        // The collider is switched off on press, and Deactivate is the only place here that
        // switches it back on.
        _boxCollider.enabled = false;
        _spriteRenderer.sprite = _deactiveSprire;

        foreach(var toggle in _activatable)
        {
            toggle.Activate();
        }

        FMODUnity.RuntimeManager.PlayOneShot("event:/ui/ui_click");
    }

    public void Deactivate()
    {
        _isPressed = false;
        _boxCollider.enabled = true;
        _spriteRenderer.sprite = _activeSprite;

        foreach (var toggle in _activatable)
        {
            toggle.Deactivate();
        }
    }    
}
