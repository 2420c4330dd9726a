/*
 * Keeps a left/right facing state and mirrors the object to match it. SetDirection snaps a
 * movement vector to the nearest axis and changes the facing only when x rounds to 1 or -1. Each
 * frame, Update applies at most one rotation per change: 180 degrees around Y for Left, identity
 * for Right. SetActiveSwap can block vector-driven changes, but SetFacingDirection sets the facing
 * directly and ignores that block.
 */
using UnityEngine;

public class BaseDirection : MonoBehaviour, IDirection
{
    private SpriteRenderer _spriteRenderer;

    private FacingDirection _facingDirection = FacingDirection.Right;
    private bool _isActiveSwap = true;
    /// <summary>
    /// Starts equal to the facing, so no rotation is written until the facing first changes.
    /// </summary>
    private FacingDirection _oldDirection = FacingDirection.Right;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }
    
    private void Update()
    {
        ChangeDirection();
    }

    private void ChangeDirection()
    {
        if(_oldDirection == _facingDirection)
            return;
        _oldDirection = _facingDirection;
        
        if (_facingDirection is FacingDirection.Left)
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        if (_facingDirection is FacingDirection.Right)
            transform.rotation = Quaternion.identity;
    }
    
    public FacingDirection GetFacingDirection()
    {
        return _facingDirection;
    }


    public void SetDirection(Vector2 direction)
    {
        if (!_isActiveSwap)
            return;

        direction = GetNormalizedDirection(direction);

        ChangeFaceDirection(direction);
    }

    private Vector2 GetNormalizedDirection(Vector2 direction)
    {
        var normalizedDirection = direction.normalized;
        // Example: (0.3, 0.95) rounds to (0, 1), leaving x at 0, so the facing is kept; a zero
        // vector also leaves it unchanged.
        var roundedXDirection = Mathf.RoundToInt(normalizedDirection.x);
        var roundedYDirection = Mathf.RoundToInt(normalizedDirection.y);
        return new Vector2(
            roundedXDirection,
            roundedYDirection);
    }

    private void ChangeFaceDirection(Vector2 direction)
    {
        if(direction.x == 1)
            _facingDirection = FacingDirection.Right;
        
        if (direction.x == -1)
            _facingDirection = FacingDirection.Left;
    }

    public void SetActiveSwap(bool active)
    {
        _isActiveSwap = active;
    }

    public void SetFacingDirection(FacingDirection facingDirection)
    {
        _facingDirection = facingDirection;
    }
}
