/*
 * Turns player input into move, jump, dash and attack commands and replays each one _waitTime
 * seconds after it happened. Input callbacks only queue a timestamp together with the handler.
 * Update runs the entries that are due once the initial wait has passed, then pushes the current
 * direction to the mover every frame. It needs IMover, IJumper, IDasher and IAttacker on the same
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputController : BaseController
{
    [SerializeField]
    private float _waitTime;
    
    private InputSystem_Actions _action;
    private float _startTime;

    /// <summary>
    /// This is separate from the component's enabled flag. When false, Update skips queued commands
    /// and movement, but input callbacks keep adding to the queues.
    /// </summary>
    private bool _enabled=true;
    /// <summary>
    /// Each entry holds the time of input, a vector and the handler that receives that vector.
    /// </summary>
    private List<Tuple<float, Vector2, Action<Vector2>>> _delayedDirections;
    private List<Tuple<float,Action >> _delayedAction;
    private Vector2 _directionVector;
    private IMover _mover;
    private IJumper _jumper;
    private IDasher _dasher;
    private IDirection _direction;
    private IAttacker _attacker;

    private void Awake()
    {
        _mover = GetComponent<IMover>();
        _jumper = GetComponent<IJumper>();
        _dasher = GetComponent<IDasher>();
        _direction = GetComponent<IDirection>();
        _attacker = GetComponent<IAttacker>();
        _action = new InputSystem_Actions();

        _delayedDirections = new List<Tuple<float, Vector2,Action<Vector2>>>();
        _delayedAction = new List<Tuple<float, Action>>();

    
    }
    private void OnEnable()
    {
        _action.Enable();
        _action.PlayerGameplay.Move.performed += ChangeDirection;
        _action.PlayerGameplay.Move.canceled += ChangeDirection;
        _action.PlayerGameplay.Jump.performed += StartJump;
        _action.PlayerGameplay.Jump.canceled += EndJump;
        _action.PlayerGameplay.Dash.performed += Dash;
        _action.PlayerGameplay.Attack.performed += Attack;
    }
    private void OnDisable()
    {
        _action.Disable();
        _action.PlayerGameplay.Move.performed -= ChangeDirection;
        _action.PlayerGameplay.Move.canceled -= ChangeDirection;
        _action.PlayerGameplay.Jump.performed -= StartJump;
        _action.PlayerGameplay.Jump.canceled -= EndJump;
        _action.PlayerGameplay.Dash.performed -= Dash;
        _action.PlayerGameplay.Attack.performed -= Attack;
    }

    private void Start()
    {
        // Marks when queued commands may first run. With _waitTime 0.5 and Start at time 0,
        // nothing queued runs before 0.5.
        _startTime = Time.time + _waitTime;
    }
    private void Update()
    {
        if (!_enabled)
        {
            return;
        }

        if(Time.time >= _startTime)
        {
            ExecuteDelayedDirections();
        }
        // Move runs every frame, even during the initial wait, using the last applied direction,
        // which is zero until one arrives.
        Move();
    }

    private void ChangeDirection(InputAction.CallbackContext context)
    {
        var direction = context.ReadValue<Vector2>();
        var executeTime = Time.time;

        // Both performed and canceled feed this method, so releasing the stick queues a zero
        // vector that later stops movement.
        _delayedDirections.Add(new Tuple<float, Vector2, Action<Vector2>>(executeTime, direction,ApplyDirection));
    }
    private void StartJump(InputAction.CallbackContext context)
    {
        var executeTime = Time.time;

        _delayedAction.Add(new Tuple<float, Action>(executeTime, ApplyStartJump));
    }
    private void EndJump(InputAction.CallbackContext context)
    {
        var executeTime = Time.time;

        _delayedAction.Add(new Tuple<float, Action>(executeTime, ApplyEndJump));
    }
    private void Dash(InputAction.CallbackContext context)
    {
        var executeTime = Time.time;

        _delayedAction.Add(new Tuple<float, Action>(executeTime, ApplyDash));
    }
    private void Attack(InputAction.CallbackContext context)
    {
        var mousePosition = Mouse.current.position.ReadValue();
        // The mouse position is converted to world space at press time, so a later camera move
        // does not shift the queued target.
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 0f));
        var executeTime = Time.time;
        _delayedDirections.Add(new Tuple<float, Vector2, Action<Vector2>>(executeTime, worldPosition, ApplyAttack));
    }

    private void ApplyDirection(Vector2 direction)
    {
        _directionVector = direction;
    }
    private void ApplyStartJump()
    {
        _jumper.StartJump();
    }
    private void ApplyEndJump()
    {
        _jumper.EndJump();
    }
    private void ApplyDash()
    {
        _dasher.Dash();
    }
    private void ApplyAttack(Vector2 direction)
    {
        _attacker.ExecuteAttack(direction);
    }
    private void ExecuteDelayedDirections()
    {
        // Both lists are copied so entries can be removed from the originals while looping. Input
        // queued during the loop lands in the originals and waits for a later frame.
        List<Tuple<float, Vector2, Action<Vector2>>> delayedDirections = new(_delayedDirections);
        List<Tuple<float, Action>> delayedAction = new(_delayedAction);
        foreach (var delayedDirection in delayedDirections)
        {
            // With _waitTime 0.5, a jump pressed at 3.2 runs on the first frame at or after 3.7.
            // All due direction and attack entries run before any due action entries.
            if (Time.time >= (delayedDirection.Item1 + _waitTime))
            {
                delayedDirection.Item3(delayedDirection.Item2);
                _delayedDirections.Remove(delayedDirection);
            }
        }
        foreach (var action in delayedAction)
        {
            if (Time.time >= (action.Item1 + _waitTime))
            {
                action.Item2();
                _delayedAction.Remove(action);
            }
        }
    }
    private void Move()
    {
        _mover.Move(_directionVector);
    }
    public void SetEnable(bool enable)
    {
        _enabled = enable;
    }
    /// <summary>
    /// A new wait time also applies to entries already queued, because the due check adds it at
    /// execution time.
    /// </summary>
    public void SetWaitTime(float time)
    {
        _waitTime = time;
    }
    public void SetComponentEnable(bool enable)
    {
        // Unlike SetEnable, this toggles the component itself, and OnDisable then unsubscribes
        // from input.
        enabled = enable;
    }
}
