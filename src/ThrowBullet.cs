/*
 * Throws a projectile that flies straight toward its target, then homes back to the thrower and
 * refills the thrower's ammo when it touches the thrower again. The return starts after
 * _returnDelay or at the first accepted contact. While returning, Update steers velocity and
 * rotation toward the attacker every frame, at _returnSpeedMultiplier times the throw speed. If
 * the attacker is destroyed, the projectile destroys itself.
 */
using System.Collections;
using UnityEngine;

public class ThrowBullet : MonoBehaviour,IBullet
{

    [SerializeField]
    private float _returnDelay = 0.5f;
    [SerializeField]
    private float _returnSpeedMultiplier = 1.2f;

    private float _speed;
    private GameObject _attacker;
    private Rigidbody2D _rigidbody;
    private BoxCollider2D _boxCollider;

    private int _damage;
    private LayerMask _targetLayers;
    
    private KnifeSounder _knifeSounder;

    private Vector2 _targetPosition;
    private bool _isReturning;
    
    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _boxCollider = GetComponent<BoxCollider2D>();
        _knifeSounder = GetComponent<KnifeSounder>();
    }
    public void Init(BulletData bulletData)
    {
        _speed = bulletData.Speed;
        _targetLayers = bulletData.TargetLayers;
        _targetPosition = bulletData.TargetPosition;
        _attacker = bulletData.Attacker;
        _damage = bulletData.Damage;
        Vector2 vel = GetDirection(transform.position, _targetPosition) * _speed;
        _rigidbody.linearVelocity = vel;
        
        // Turns the object to the flight angle; a velocity of (0, 5) gives 90 degrees.
        float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void Start()
    {
        StartCoroutine(ReturnRoutine());
    }
    private void Update()
    {
        if (_attacker == null)
        {
            Destroy(gameObject);
            return;
        }
        if (_isReturning)
        {
            var vel = GetDirection(transform.position, _attacker.transform.position);
            // With speed 5 and multiplier 1.2, the return speed is 6 units per second.
            _rigidbody.linearVelocity = vel * _speed * _returnSpeedMultiplier;
            float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
    }
    private IEnumerator ReturnRoutine()
    {
        yield return new WaitForSeconds(_returnDelay);
        if (gameObject  == null)
        {
            yield break;
        }
        _isReturning = true;
    }
    private Vector2 GetDirection(Vector2 from, Vector2 to)
    {
        return (to - from).normalized;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {

        if ((_targetLayers.value & (1 << collision.gameObject.layer)) == 0)
        {
            return;
        }
        if (collision.gameObject == _attacker)
        {
            return;
        }

        // Interactables are checked before damageables, so an object with both is interacted with
        // but not damaged.
        if (collision.TryGetComponent(out IInteractable interactable))
        {
            _isReturning = true;
            interactable.Interact();
            return;
        }
        if (collision.TryGetComponent(out IDamageable damageable))
        {
            damageable.TakeHit(new DamageData { Damage = _damage, Attacker = _attacker });
            _isReturning = true;
            return;
        }
        // Other contacts in the target layers start the return and play the return sound; no
        // contact here destroys the projectile.
        _isReturning = true;
        if (_knifeSounder != null)
        {
            _knifeSounder.Return();
        }
    }
    public void OnTriggerStay2D(Collider2D collision)
    {
        // Stay is used rather than Enter, so a projectile already overlapping the thrower when it
        // starts returning is still caught on a following physics step.
        if (collision.gameObject == _attacker && _isReturning)
        {
            
            _attacker.GetComponent<IAttacker>().ReloadAmmo();
            Destroy(gameObject);
        }
    }

    public void Restart()
    {
        // Without an attacker nothing happens here, and Update then destroys the object.
        if (_attacker != null)
        {
            _attacker.GetComponent<IAttacker>().ReloadAmmo();
            Destroy(gameObject);
        }
    }
}
