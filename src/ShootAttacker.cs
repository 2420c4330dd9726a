/*
 * Fires a prefab projectile toward a target after a wind-up delay, with a cooldown and optional
 * limited ammo. Both attack methods check pause, then readiness, then ammo. They then trigger
 * animation and sound and start two coroutines: one clears readiness for _cooldown seconds, and
 * the other spawns the bullet after _speed seconds. The bullet is parented under the injected
 * BulletStorage, with this object as the attacker.
 */
using System.Collections;
using UnityEngine;
using VContainer;

public class ShootAttacker : MonoBehaviour, IAttacker
{
    [SerializeField]
    private GameObject _bulletPrefab;

    [SerializeField]
    private float _cooldown = 1f;
    /// <summary>
    /// Wind-up delay in seconds before the bullet appears; it is also passed to the animator.
    /// </summary>
    [SerializeField]
    private float _speed = 0.2f;
    [SerializeField]
    private float _speedBullet = 5f;

    /// <summary>
    /// ~0 sets every bit, so by default bullets accept contacts on all layers.
    /// </summary>
    [SerializeField]
    private LayerMask _targetLayers = ~0;
    [SerializeField]
    private int _damage = 1;

    [SerializeField]
    private bool infinityAmmo = true;
    [SerializeField]
    private int _maxAmmo = 1;

    /// <summary>
    /// Ammo is counted only when infinityAmmo is false, and Start fills it from _maxAmmo.
    /// </summary>
    private int _curAmmo = 1;
    private bool _isPause = false;

    // --- Offset Settings ---
    [Header("Offset Settings")]
    [SerializeField]
    private Vector2 _offsetRight = new Vector2(0.5f, 0f);

    [SerializeField]
    private Vector2 _offsetLeft = new Vector2(-0.5f, 0f);

    /// <summary>
    /// Recomputed on every read, so the spawn point follows the facing when the bullet spawns, not
    /// when the attack was requested.
    /// </summary>
    private Vector2 SpawnPosition
    {
        get
        {
            Vector2 offset = GetCurrentOffset();
            return (Vector2)transform.position + offset;
        }
    }
    private Vector2 _targetPosition;
    private bool _isReady = true;
    private ICustomAnimator _customAnimator;
    private ISounder _sounder;
    private IDirection _direction;
    [Inject]
    private BulletStorage _bulletStorage;
    private Vector2 GetCurrentOffset()
    {
       
        // Without an IDirection, the right-hand offset is always used.
        if (_direction == null)
        {
            return _offsetRight;    
        }
        if (_direction != null && _direction.GetFacingDirection()==FacingDirection.Right)
        {
            return _offsetRight;
        }
        else
        {
            return _offsetLeft;
        }
    }

    private void Awake()
    {
        _customAnimator = GetComponent<ICustomAnimator>();
        _sounder = GetComponent<ISounder>();
        _direction = GetComponent<IDirection>();
    }

    private void Start()
    {
        _curAmmo = _maxAmmo;
    }

    public void ExecuteAttack(Vector2 targetPosition)
    {
        if (_isPause)
            return;
        if (!_isReady)
            return;

        // The target is kept in one field that the delayed spawn reads. A second attack cannot
        // overwrite it before the spawn as long as _cooldown is at least _speed.
        _targetPosition = targetPosition;

        if (!infinityAmmo)
        {
            // With _maxAmmo 1, the first shot leaves 0, and later shots return early until
            // ReloadAmmo runs.
            if (_curAmmo <= 0)
                return;
            _curAmmo--;
        }
        if (_customAnimator != null)
        {
            _customAnimator.ExecuteAttack(_speed);
        }
        if (_sounder != null)
        {
            _sounder.ExecuteAttack();
        }
        StartCoroutine(CooldownRoutine());
        StartCoroutine(SpawnAttackRoutine());
    }

    public void ExecuteAttackX(Vector2 targetPosition)
    {
        if (_isPause)
            return;
        if (!_isReady)
            return;
        _targetPosition = targetPosition;
        // The y is replaced with the spawn point's current y so the shot flies level. A target of
        // (8, 3) with spawn y 1.2 aims at (8, 1.2).
        _targetPosition.y = SpawnPosition.y;

        if (!infinityAmmo)
        {
            if (_curAmmo <= 0)
                return;
            _curAmmo--;
        }
        if (_customAnimator != null)
        {
            _customAnimator.ExecuteAttack(_speed);
        }
        if (_sounder != null)
        {
            _sounder.ExecuteAttack();
        }
        StartCoroutine(CooldownRoutine());
        StartCoroutine(SpawnAttackRoutine());
    }

    private IEnumerator CooldownRoutine()
    {
        _isReady = false;
        yield return new WaitForSeconds(_cooldown);
        _isReady = true;
    }

    private IEnumerator SpawnAttackRoutine()
    {
        yield return new WaitForSeconds(_speed);
        SpawnAttack();
    }

    private void SpawnAttack()
    {
        // Spawned with identity rotation; any facing comes from the bullet's own Init.
        GameObject bulletObject = Instantiate(_bulletPrefab, SpawnPosition, Quaternion.identity, _bulletStorage.transform);
        if (!bulletObject.TryGetComponent<IBullet>(out IBullet bullet))
        {
            Debug.LogError("Пуля не имеет компонента, с интерфейсом IBullet", gameObject);
        }
        bullet.Init(new BulletData { Damage = _damage, Attacker = gameObject, Speed = _speedBullet, TargetLayers = _targetLayers, TargetPosition = _targetPosition });
    }

    public void ReloadAmmo()
    {
        _curAmmo = _maxAmmo;
    }

    public int GetAmmo()
    {
        return _curAmmo;
    }

    private void OnDrawGizmos()
    {
        // In edit mode both offsets are drawn, green for right and red for left; during play only
        // the current offset is drawn.
        if (!Application.isPlaying)
        {
            DrawGizmoForOffset(_offsetRight, Color.green);
            DrawGizmoForOffset(_offsetLeft, Color.red);
        }
        else
        {
            Vector2 currentOffset = GetCurrentOffset();
            DrawGizmoForOffset(currentOffset, Color.green);
        }

    }
    private void DrawGizmoForOffset(Vector2 offset, Color color)
    {
        Vector2 spawnPos = (Vector2)transform.position + offset;

        Gizmos.color = color;
        Gizmos.DrawWireSphere(spawnPos, 0.15f);

        // A green call draws yellow, cyan and green parts; any other colour draws magenta, magenta
        // and red.
        Gizmos.color = color == Color.green ? Color.yellow : Color.magenta;
        Gizmos.DrawLine(transform.position, spawnPos);

        Gizmos.color = color == Color.green ? Color.cyan : Color.magenta;
        float crossSize = 0.1f;
        Gizmos.DrawLine(spawnPos + Vector2.left * crossSize, spawnPos + Vector2.right * crossSize);
        Gizmos.DrawLine(spawnPos + Vector2.down * crossSize, spawnPos + Vector2.up * crossSize);

        Gizmos.color = color == Color.green ? Color.green : Color.red;
        Vector2 direction = offset.normalized;
        // A zero offset has no direction, so the arrow is skipped and only the sphere, line and
        // cross are drawn.
        if (direction != Vector2.zero)
        {
            Vector2 arrowEnd = spawnPos + direction * 0.2f;
            Gizmos.DrawLine(spawnPos, arrowEnd);

            Vector2 perp = new Vector2(-direction.y, direction.x) * 0.05f;
            Gizmos.DrawLine(arrowEnd, arrowEnd - direction * 0.1f + perp);
            Gizmos.DrawLine(arrowEnd, arrowEnd - direction * 0.1f - perp);
        }
    }
}
