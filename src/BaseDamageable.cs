/*
 * Components are cached in Awake, and each optional one is null-checked before use. TakeHit only
 * sets the _isDying flag and hands the work to a coroutine, so the death sequence spreads across
 * frames and ends in destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VContainer;

/// <summary>
/// Dies when hit: it also hits every listed linked object, then destroys itself after _restartTime.
/// A hit while it is already dying is ignored.
/// </summary>
public class BaseDamageable : MonoBehaviour, IDamageable
{
    [SerializeField]
    private List<GameObject> _damageablesGameObjects;
    [SerializeField]
    private float _restartTime = 0.3f;

    private BaseController _controller;
    private Rigidbody2D _rb;
    private BoxCollider2D[] _boxColliders;
    [Inject]
    private FollowCamera _followCamera;

    private ICustomAnimator _customAnimator;
    private ISounder _sounder;
    /// <summary>
    /// Set once on the first hit and never cleared, because the object is destroyed when the
    /// sequence ends.
    /// </summary>
    private bool _isDying;
    private void Awake()
    {
        _controller = GetComponent<BaseController>();
        _rb = GetComponent<Rigidbody2D>();
        _boxColliders = GetComponents<BoxCollider2D>();
        _customAnimator = GetComponent<ICustomAnimator>();
        _sounder = GetComponent<ISounder>();
    }
    public void TakeHit(DamageData damageData)
    {
        if (_isDying)
        {
            return;
        }
        _isDying = true;
        StartCoroutine(RestartRoutine());
    }
    private IEnumerator RestartRoutine()
    {
        
        if (_sounder != null)
        {
            _sounder.Dead();
        }
        if (_customAnimator != null)
        {
            _customAnimator.Dead(_restartTime);
        }
        if (_controller != null)
        {
            _controller.enabled = false;
        }
        if (_damageablesGameObjects != null)
        {
            // Linked objects receive damage -1 with this object as attacker. If two damageables
            // list each other, the _isDying flag is already set before the coroutine starts, so
            // the chain stops instead of looping.
            foreach (var gameObject in _damageablesGameObjects)
            {
                IDamageable damageable;
                if (gameObject.TryGetComponent(out damageable))
                {
                    damageable.TakeHit(new DamageData { Attacker = this.gameObject, Damage = -1 });
                }
            }
        }
        // Colliders go off and the body becomes static, so the dying object neither collides nor
        // moves during the delay.
        foreach (var collider in _boxColliders)
        {
            collider.enabled = false;
        }
        if (_rb != null)
        {
            _rb.bodyType = RigidbodyType2D.Static;
        }
        yield return new WaitForSeconds(_restartTime);

        Destroy(gameObject);

    }
}
