/*
 * Moves a projectile in a straight line toward a target point and removes it on contact or after a
 * lifetime. Awake caches the Rigidbody2D, then Init sets the velocity once, and the lifetime clock
 * starts in Start. A hit is applied only to colliders in the target layers other than the shooter.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class BaseBullet : MonoBehaviour,IBullet
{
    [SerializeField]
    private float _lifeTime = 10f;

    private float _startTime;
    private float _speed;

    private GameObject _attacker;
    private Rigidbody2D _rigidbody;
    private BoxCollider2D _boxCollider;

    private int _damage;
    private LayerMask _targetLayers;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    public void Init(BulletData bulletData)
    {
        _speed = bulletData.Speed;
        _targetLayers = bulletData.TargetLayers;
        // Velocity is set only here. With speed 5 and a target 3 right and 4 up, the direction is
        // (0.6, 0.8) and the velocity is (3, 4).
        _rigidbody.linearVelocity = GetDirection(transform.position, bulletData.TargetPosition) * _speed;
        _attacker = bulletData.Attacker;
        _damage = bulletData.Damage;
    }
    private void Start()
    {
        _startTime = Time.time;
    }
    private void Update()
    {
        // With the default 10 s lifetime and a start at time 2, the object is destroyed on the
        // first frame after time 12.
        if (_startTime + _lifeTime < Time.time)
        {
            Destroy(gameObject);
        }
    }
    private Vector2 GetDirection(Vector2 from, Vector2 to)
    {
        return (to - from).normalized;
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {

        // A collider on layer 8 passes only if bit 8 (value 256) is set in the mask.
        if ((_targetLayers.value & (1 << collision.gameObject.layer)) == 0)
        {
            return;
        }
        if (collision.gameObject == _attacker)
        {
            return;
        }

        if (collision.TryGetComponent(out IDamageable damageable))
        {
            damageable.TakeHit(new DamageData { Damage = _damage, Attacker = _attacker });
        }
        // Any accepted contact destroys the bullet, whether or not the target can take damage.
        Destroy(gameObject);

    }

    public void Restart()
    {
        Destroy(gameObject);
    }
}
