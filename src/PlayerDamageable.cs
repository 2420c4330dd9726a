/*
 * Handles a player hit by freezing the player and playing death feedback. After _restartTime it
 * calls the injected StartController's Restart, then restores the body, collider and controller.
 * It needs a Rigidbody2D, a BoxCollider2D and a BaseController on the object.
 */
using System.Collections;
using UnityEngine;
using VContainer;

public class PlayerDamageable : MonoBehaviour, IDamageable
{
    [SerializeField]
    private float _restartTime = 0.3f;
    [Inject]
    private StartController _startController;

    private Rigidbody2D _rb;
    private BoxCollider2D _boxCollider2D;
    private BaseController _controller;

    private ICustomAnimator _customAnimator;
    private ISounder _sounder;
    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _controller = GetComponent<BaseController>();

        _customAnimator = GetComponent<ICustomAnimator>();
        _sounder = GetComponent<ISounder>();
    }
    public void TakeHit(DamageData damageData)
    {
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
        _rb.bodyType = RigidbodyType2D.Static;
        // With the collider off, trigger-based bullets cannot hit the player again during the
        // delay.
        _boxCollider2D.enabled = false;
        _controller.enabled = false;
        yield return new WaitForSeconds(_restartTime);
        // Restart runs before physics and control come back, so the player is re-enabled only
        // after Restart returns.
        _startController.Restart();
        _rb.bodyType = RigidbodyType2D.Dynamic;
        _boxCollider2D.enabled = true;
        _controller.enabled = true;
    }
}
