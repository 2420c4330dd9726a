/*
 * Gives a character a short horizontal burst in the direction it faces. Dash checks two flags,
 * then starts the dash coroutine and the cooldown coroutine together, and each flag clears on its
 * own timer. It expects an IDirection component on the same object for the facing.
 */
using System.Collections;
using UnityEngine;

public class BaseDasher : MonoBehaviour, IDasher
{
    [SerializeField]
    private float _dashForce = 15f;
    [SerializeField]
    private float _dashDuration = 0.2f;
    [SerializeField]
    private float _dashCooldown = 1f;

    private Rigidbody2D _rb;
    private bool _isDashing = false;
    private bool _isDashCooldown = false;
    private IDirection _direction;
    private IMover _mover;
    private ISounder _sounder;
    private ICustomAnimator _customAnimator;
    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _direction = GetComponent<IDirection>();
        _sounder = GetComponent<ISounder>();
        _customAnimator = GetComponent<ICustomAnimator>();
    }

    public void Dash()
    {
        if (_isDashing)
            return;

        if (_isDashCooldown)
            return;

        if (_sounder != null)
        {
            _sounder.Dash();
        }

        if (_customAnimator != null)
        {
            _customAnimator.Dash(_dashDuration);
        }
        StartCoroutine(DashCoroutine());
        // The cooldown counts from the start of the dash, not its end. With the defaults of 0.2 s
        // and 1 s, the next dash is possible 1 s after this one began.
        StartCoroutine(DashColldouneRoutine());
    }
    private IEnumerator DashColldouneRoutine()
    {
        _isDashCooldown = true;
        yield return new WaitForSeconds(_dashCooldown);
        _isDashCooldown = false;
    }
    private IEnumerator DashCoroutine()
    {


        _isDashing = true;

        if (_mover != null)
        {
            _mover.SetPause(true);
        }

        Vector2 originalVelocity = _rb.linearVelocity;

        Vector2 dashDirection = GetDashDirection();

        _rb.linearVelocity = dashDirection * _dashForce;

        float startTime = Time.time;
        // Velocity is rewritten every frame, so gravity and other forces cannot bend the dash
        // while it lasts.
        while (Time.time - startTime < _dashDuration)
        {
            _rb.linearVelocity = dashDirection * _dashForce;


            yield return null;
        }

        // Horizontal speed from before the dash is restored, but vertical speed is set to zero, so
        // the character leaves the dash with no rise or fall.
        _rb.linearVelocity = originalVelocity;
        _rb.linearVelocityY = 0;

        _isDashing = false;
    }

    private Vector2 GetDashDirection()
    {
        var facingDirection = _direction.GetFacingDirection();
        if (facingDirection == FacingDirection.Right)
        {
            return Vector2.right;
        }

        // Any facing other than Right dashes left.
        return Vector2.left;
    }

    public bool isDasherReady()
    {
        return !_isDashing && !_isDashCooldown;
    }
}
