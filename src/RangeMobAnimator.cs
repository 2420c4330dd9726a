/*
 * Drives a ranged enemy's Animator. ExecuteAttack and Dead set a state and restart one shared
 * timer that falls back to Idle after the duration, and each Update replays the matching clip.
 */
using System.Collections;
using UnityEngine;

public class RangeMobAnimator : MonoBehaviour, ICustomAnimator {
	private float _duration = 1;
	
	private AnimState _animState;

	private Animator _animator;

	private Coroutine _coroutine;

	private void Awake() {
		_animator = GetComponent<Animator>();
	}

	private void Update() {
		SelectAnim();
	}

	public void Dash(float duration) {
	}

	public void ExecuteAttack(float duration) {
		_animState = AnimState.Attack;
		// Stopping the previous timer keeps an earlier one from switching this state back to Idle
		// early.
		DropCoroute();
		_coroutine = StartCoroutine(DurationRoutine(duration));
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
		if (_animState == AnimState.Idle) {
			_animator.speed = 1;
			_animator.Play("Base Layer.Idle");
		}

		if (_animState == AnimState.Attack) {
			// Playback speed is the inverse of the duration, so a duration of 0.5 gives speed 2
			// and a one-second clip ends in half a second.
			_animator.speed = 1 / _duration;
			_animator.Play("Base Layer.Attack");
		}

		if (_animState == AnimState.Dead) {
			_animator.speed = 1 / _duration;
			_animator.Play("Base Layer.Dead");
		}
	}
}
