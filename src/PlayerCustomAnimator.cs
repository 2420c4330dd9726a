/*
 * Drives the player's Animator from a state field that gameplay calls set and Update replays every
 * frame. Dash, ExecuteAttack and Dead start a timed state whose coroutine returns it to Idle after
 * the given duration, stopping any earlier timer first. Move and MoveMash only switch between
 * locomotion states, so they cannot cut a timed state short. Each frame the attacker's ammo picks
 * between the plain clips and the variants ending in N.
 */
using System.Collections;
using UnityEngine;

public class PlayerCustomAnimator : MonoBehaviour, ICustomAnimator
{
    [SerializeField]
    private float _moveAnimCof = 0.5f;
    [SerializeField]
    private float _minSpeed = 0.5f;
    [SerializeField]
    private float _maxSpeed = 5f;
    private float _speed = 1;
    private float _duration = 1f;
    private AnimState _animState;
    private IAttacker _attacker;
    private Animator _animator;
    private Coroutine _coroutine;
    private bool _isKnife = true;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _attacker = GetComponent<IAttacker>();
    }

    private void Update()
    {
        // Ammo above zero selects the plain clips; at zero the N variants play, except for Attack
        // and Dead, which have one clip each.
        _isKnife = _attacker.GetAmmo() > 0;
        SelectAnim();
    }

    public void Dash(float duration)
    {
        _animState = AnimState.Dash;
        DropCoroute();
        _coroutine = StartCoroutine(DurationRoutine(duration));
    }
    public void ExecuteAttack(float duration)
    {
        _animState = AnimState.Attack;
        DropCoroute();
        _coroutine = StartCoroutine(DurationRoutine(duration));
    }

    public void Dead(float duration)
    {
        _animState = AnimState.Dead;
        DropCoroute();
        _coroutine = StartCoroutine(DurationRoutine(duration));
    }

    public void Move(Vector2 velocity)
    {
        // Only locomotion states may be replaced here; during Dash, Attack or Dead the velocity is
        // ignored until the timer ends.
        if (_animState != AnimState.Move
            && _animState != AnimState.Idle
            && _animState != AnimState.Fall
            && _animState != AnimState.Jump)
        {
            return;
        }
        // Speed grows with squared velocity: (2, 0) gives 4 * 0.5 = 2, while standing still gives
        // 0, clamped up to 0.5 with the default settings.
        _speed = velocity.sqrMagnitude * _moveAnimCof;
        _speed = Mathf.Clamp(_speed, _minSpeed, _maxSpeed);
        // Vertical motion beyond 0.1 either way wins over horizontal motion, so a running jump
        // still shows Jump.
        if (velocity.y > 0.1)
        {
            _animState = AnimState.Jump;
            return;
        }
        else if (velocity.y < -0.1)
        {
            _animState = AnimState.Fall;
            return;
        }
        if (velocity.sqrMagnitude != 0)
        {
            _animState = AnimState.Move;
        }
        if (velocity.sqrMagnitude == 0)
        {
            _animState = AnimState.Idle;
        }
    }

    private IEnumerator DurationRoutine(float duration)
    {
        // Stored so SelectAnim can scale playback: a duration of 0.5 gives an animator speed of 2.
        _duration = duration;
        yield return new WaitForSeconds(duration);
        _animState = AnimState.Idle;
    }


    private void DropCoroute()
    {
        if (_coroutine == null)
        {
            return;
        }
        StopCoroutine(_coroutine);
    }

    private void SelectAnim()
    {
        if (_animState == AnimState.Jump)
        {
            _animator.speed = 1;
            if (_isKnife)
            {
                _animator.Play("Base Layer.Jump"); 
            }
            else
            {
                _animator.Play("Base Layer.JumpN");
            }
        }

        if (_animState == AnimState.Fall)
        {
            _animator.speed = 1;
            if (_isKnife)
            {
                _animator.Play("Base Layer.Fall");
            }
            else
            {
                _animator.Play("Base Layer.FallN");
            } 
        }

        if (_animState == AnimState.Idle)
        {
            _animator.speed = 1;
            if (_isKnife)
            {
                _animator.Play("Base Layer.Idle");
            }
            else
            {
                _animator.Play("Base Layer.IdleN");
            }
        }

        if (_animState == AnimState.Attack)
        {
            _animator.speed = 1 / _duration;
            _animator.Play("Base Layer.Attack");
        }

        if (_animState == AnimState.Dash)
        {
            _animator.speed = 1 / _duration;
            if (_isKnife)
            {
                _animator.Play("Base Layer.Dash");
            }
            else
            {
                _animator.Play("Base Layer.DashN"); 
            }
        }

        if (_animState == AnimState.Move)
        {
            _animator.speed = _speed;
            if (_isKnife)
            {
                _animator.Play("Base Layer.Move");
            }
            else
            {
                _animator.Play("Base Layer.MoveN");
            }
        }

        if (_animState == AnimState.Dead)
        {
            _animator.speed = 1 / _duration;
            _animator.Play("Base Layer.Dead");
        }
    }

    /// <summary>
    /// Sets the move speed directly and only toggles between Idle and Move, leaving every other
    /// state untouched.
    /// </summary>
    public void MoveMash(bool isMove, float speed)
    {
        _speed = speed;
        if (isMove && _animState == AnimState.Idle)
        {
            _animState = AnimState.Move;
        }
        if (!isMove && _animState == AnimState.Move)
        {
            _animState = AnimState.Idle;
        }


    }

    float GetPlayAnimTime()
    {
        // Fraction of the current loop on layer 0, e.g. a normalized time of 2.25 yields 0.25.
        return _animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1; 
    }
}
