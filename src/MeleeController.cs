/*
 * Patrols a character back and forth between its start x and a point _distanceX to the right,
 * reversing direction at each end inside FixedUpdate.
 */
using UnityEngine;

public class MeleeController : BaseController
{
    [SerializeField]
    private float _distanceX=5;
    [SerializeField]
    private bool _startFromLeft=true;

    private Vector2 _startPosition;
    private Vector2 _targetPosition;

    private IMover _mover;
    private int _direction=1;

    private void Awake()
    {
        _mover = GetComponent<IMover>();
    }

    private void Start()
    {
        _mover = GetComponent<IMover>();

        _startPosition = transform.position;
        _targetPosition = _startPosition;
        _targetPosition.x += _distanceX;


        if (_startFromLeft )
        {
            _direction = 1;
            transform.position=_startPosition;
        }
        else
        {
            _direction = -1;
            // Starting from the right places the object at the far end, so it walks left first.
            transform.position=_targetPosition;
        }
    }

    private void FixedUpdate()
    {
        var dir = new Vector2(_direction, 0);
        _mover.Move(dir);

        // Direction reverses only once the bound is reached or passed, so the object can overshoot
        // by up to one physics step of movement.
        if (_direction > 0 && transform.position.x >= _targetPosition.x)
        {
            _direction *= -1;

        }
        else if (_direction < 0 && transform.position.x <= _startPosition.x)
        {
            _direction *= -1;
        }
    }

    public void SetComponentEnable(bool enable)
    {
        enabled = enable;
    }
}
