/*
 * Drives a melee enemy's Animator from a stored state. Move switches between Move and Idle by
 * velocity. Dead sets Dead and starts a timer that returns the state to Idle after the given
 * duration. Each Update replays the clip that matches the state.
 */
using System.Collections;
using UnityEngine;

public class MeleeMobAnimator : MonoBehaviour, ICustomAnimator {
	[SerializeField] private float _maxSpeed;

	[SerializeField] private float _minSpeed;

	[SerializeField] private float _moveAnimCof;

	private float _duration = 1;
	
	private AnimState _animState;

	private Animator _animator;

	private Coroutine _coroutine;

	private float _speed;

	private void Awake() {
		_animator = GetComponent<Animator>();
	}

	private void Update() {
		SelectAnim();
	}

	public void Dash(float duration) {
	}

	public void ExecuteAttack(float duration) {
	}

	private IEnumerator DurationRoutine(float duration) {
		_duration = duration;
		yield return new WaitForSeconds(duration);
		_animState = AnimState.Idle;
	}

	public void Dead(float duration) {
		_animState = AnimState.Dead;
		DropCoroute();
		_coroutine = StartCoroutine(DurationRoutine(duration));
	}

	public void Move(Vector2 velocity) {
		// Velocity is ignored outside Move and Idle, so a dead mob keeps its Dead state until the
		// timer ends.
		if (_animState != AnimState.Move && _animState != AnimState.Idle) {
			return;
		}

		// Speed is the squared velocity times the coefficient, then clamped; velocity (3,4) with
		// coefficient 0.1 gives 2.5.
		_speed = velocity.sqrMagnitude * _moveAnimCof;
		_speed = Mathf.Clamp(_speed, _minSpeed, _maxSpeed);

		if (velocity.sqrMagnitude != 0) {
			_animState = AnimState.Move;
		}

		if (velocity.sqrMagnitude == 0) {
			_animState = AnimState.Idle;
		}
	}

	public void MoveMash(bool isMove, float speed) {
	}

	private void DropCoroute() {
		if (_coroutine == null) {
			return;
		}

		StopCoroutine(_coroutine);
	}

	private void SelectAnim() {
		if (_animState == AnimState.Dead) {
			_animator.speed = 1 / _duration;
			_animator.Play("Base Layer.Dead");
		}

		if (_animState == AnimState.Move) {
			_animator.speed = _speed;
			_animator.Play("Base Layer.Move");
		}
	}
}
