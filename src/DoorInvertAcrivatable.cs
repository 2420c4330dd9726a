/*
 * Mirror of the counted door: it starts open, because _isOpened begins true and Start runs
 * Deactivate, and it closes by enabling its collider once Activate has been called _maxOutput
 * times.
 */
using UnityEngine;

public class DoorInvertAcrivatable : MonoBehaviour, IActivatable
{
    [SerializeField]
    private int _maxOutput = 1;
    [SerializeField]
    private Sprite _openSprite;
    [SerializeField]
    private Sprite _closeSprire;
    private bool _isOpened = true;
    private int _curOutput = 0;
    private BoxCollider2D _boxCollider;
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        if (_isOpened)
        {
            Deactivate();
            return;
        }
        Activate();
    }

    public void Activate()
    {
        _curOutput++;
        Debug.Log(_curOutput);
        if (_curOutput >= _maxOutput)
        {
            _boxCollider.enabled = true;
            _spriteRenderer.sprite = _closeSprire;
            _isOpened = false;
        }
    }

    /// <summary>
    /// The count is not reset here, so once it has reached _maxOutput the next Activate closes the
    /// door again at once.
    /// </summary>
    public void Deactivate()
    {
        _boxCollider.enabled = false;
        _spriteRenderer.sprite = _openSprite;
        _isOpened = true;
    }
}
