/*
 * Opens a door once enough Activate calls have built up and closes it again on Deactivate. Start
 * runs Deactivate because _isOpened starts false, so the door begins closed with its collider on.
 */
using UnityEngine;
using FMODUnity;

public class DoorActivatable : MonoBehaviour, IActivatable
{
    [SerializeField]
    private int _maxOutput = 1;
    [SerializeField]
    private Sprite _openSprite;
    [SerializeField]
    private Sprite _closeSprire;
    private bool _isOpened = false;
    private int _curOutput = 0;
    private Animator _animator;
    private BoxCollider2D _boxCollider;
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        if (_isOpened)
        {
            Activate();
            return;
        }
        Deactivate();
    }

    public void Activate()
    {
        _curOutput++;
        // With _maxOutput 2 the first call leaves the count at 1 and the second opens the door;
        // later calls keep passing this check and replay the open animation and sound.
        if (_curOutput >= _maxOutput)
        {
            _boxCollider.enabled = false;
            _isOpened = true;
            _animator.Play("Base Layer.Open");
            RuntimeManager.PlayOneShot("event:/sounds/door");
        }
    }

    public void Deactivate()
    {
        _boxCollider.enabled = true;
        _spriteRenderer.sprite = _closeSprire;
        _curOutput = 0;
        _isOpened = false;
        _animator.Play("Base Layer.Idle");
    }
}
