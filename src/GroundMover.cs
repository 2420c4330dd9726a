/*
 * Horizontal ground movement on a Rigidbody2D. Move stores an x-only direction for the next
 * physics step and updates facing. FixedUpdate eases the x velocity toward direction times speed,
 * using separate acceleration and deceleration rates, and leaves y velocity untouched. It then
 * passes the result to an optional animator and clears the direction, so Move must be called again
 * every step. SetPause suspends this handling, and Teleport moves the transform directly.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[DisallowMultipleComponent]
public class GroundMover : MonoBehaviour, IMover
{
    [Header("Настройки движения")]
    [SerializeField]
    private float _moveSpeed = 5f;

    [Header("Настройки ускорения")]
    [Tooltip("Плавное ускорение")]
    [SerializeField]
    private float _acceleration = 10f;      
    
    [Tooltip("Плавное замедление")]
    [SerializeField]
    private float _deceleration = 15f;

    private Rigidbody2D _rb;
    private Vector2 _direction = Vector2.zero;
    private bool _isMovePause = false;
    private IDirection _faceDirection;

    private ICustomAnimator _customAnimator;

    private void Awake()
    {
        _rb = gameObject.GetComponent<Rigidbody2D>();
        _customAnimator = GetComponent<ICustomAnimator>();
        _faceDirection = GetComponent<IDirection>();
    }

    private void FixedUpdate()
    {
        // While paused, velocity is left to physics rather than zeroed.
        if (_isMovePause) return;

        float yVelocity = _rb.linearVelocity.y;
        float targetVelocityX = _direction.x * _moveSpeed;
        float curSpeedX = _rb.linearVelocity.x;

        if (Mathf.Abs(_direction.x) > 0.01f)
        {
            // При обратном векторе входа скорость сразу сбрасывается
            if ((curSpeedX > 0.1f && _direction.x < 0) ||
                (curSpeedX < -0.1f && _direction.x > 0))
            {
                // Input against current motion faster than 0.1 drops x speed to 0 this step;
                // acceleration toward the new side begins on the next step.
                curSpeedX = 0; 
            }
            else
            {
                // With speed 0, target 5, acceleration 10 and a 0.02 s step, speed becomes 0.2
                // this step and reaches 5 after 25 steps.
                curSpeedX = Mathf.MoveTowards(curSpeedX, targetVelocityX, _acceleration * Time.fixedDeltaTime);
            }
        }
        else
        {
            curSpeedX = Mathf.MoveTowards(curSpeedX, 0f,_deceleration * Time.fixedDeltaTime);
        }
        
        _rb.linearVelocity = new Vector2(curSpeedX, yVelocity);
        // Cleared every step, so the mover decelerates whenever Move is not called before the next
        // FixedUpdate.
        _direction = Vector2.zero;

        if(_customAnimator != null)
        {
            _customAnimator.Move(_rb.linearVelocity);
        }
    }
   
    public void Move(Vector2 direction)
    {
        _direction = new Vector2(direction.x, 0);

        // Facing receives the full input vector, including its y part.
        _faceDirection.SetDirection(direction);
    }

    public void SetPause(bool isMovePause)
    {
        _isMovePause = isMovePause;
    }   
    public bool isMoverReady()
    {
        return !_isMovePause;
    }

    public float GetSpeed()
    {
        return _moveSpeed;
    }

    public void Teleport(Vector2 position)
    {
        transform.position = position;
    }
}
