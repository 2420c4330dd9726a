/*
 * Gives a Rigidbody2D a grounded jump. Each frame it checks an unrotated box near the object for
 * colliders on _targetLayers, and a jump request only sets upward velocity when that check
 * succeeded and no jump is already under way. StartJump also plays a jump sound through an
 * optional ISounder, and EndJump cuts upward speed for a shorter hop. Update clears the jump flag
 * and plays the landing sound once the body is grounded and no longer rising.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BaseJumper : MonoBehaviour, IJumper
{
    [SerializeField]
    private LayerMask _targetLayers = ~0;

    [SerializeField]
    private Vector2 _boxSize = new Vector2 (5, 5);

    [SerializeField]
    private Vector2 _offsize = new Vector2 (1,1);
  
    [SerializeField]
    private float _jumpForce = 10f;

    [SerializeField]
    private float _jumpCutMultiplier = 0.5f;

    private bool isGrounded = false;
    private Rigidbody2D _rb;

    private bool _hasJumped;

    private ISounder _sounder;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _sounder = GetComponent<ISounder>();
    }

    private void Update()
    {
        isGrounded = IsGrounded();

        // Landing needs ground contact, a jump under way and vertical speed at or below 0.01, so a
        // frame where the box still touches ground while the body moves upward is not taken as a
        // landing.
        if(isGrounded && _hasJumped && _rb.linearVelocityY <= 0.01)
        {
            Debug.Log("Drop");
            _hasJumped = false;

            if(_sounder != null)
            {
                _sounder.JumpDown();
            }             
        }
    }

    public void StartJump()
    {
        if (!isGrounded || _hasJumped)
            return;

        if(_sounder != null)
        {
            _sounder.JumpUp();
        }

        _hasJumped = true;
        _rb.linearVelocity = new Vector2(_rb.linearVelocity.x, _jumpForce);
    }

    public void EndJump()
    {
        if(_rb.linearVelocity.y > 0)
        {
            // Only a rising body is slowed: with the default 0.5, a release at 8 units/s upward
            // leaves 4, and falling speed is left alone.
            _rb.linearVelocity = new Vector2(_rb.linearVelocity.x, _rb.linearVelocity.y * _jumpCutMultiplier);
        }
    }

    public void Jump()
    {
        // Same rules as StartJump, but no jump-up sound is played.
        if(!isGrounded || _hasJumped) return;

        _hasJumped = true;
        _rb.linearVelocity = new Vector2(_rb.linearVelocity.x, _jumpForce);
    }

    private bool IsGrounded()
    {
        // The box centre is the position plus _offsize, and any collider on _targetLayers counts
        // as ground.
        return Physics2D.OverlapBox((Vector2)transform.position+_offsize, _boxSize, 0f, _targetLayers) != null;
    }
}
