/*
 * Shadow that first walks along x to where the player stood when it spawned, then replays the
 * player's recorded path with a delay. Start captures the player's position and facing, and starts
 * sampling the player's position every 0.05 s into a history list. Update moves the shadow with
 * input disabled until it is within _epsilon of that x. It then enables input, takes the captured
 * facing and starts a coroutine that teleports it at intervals to the interpolated history
 * position from the matching moment. Touching the player deals a hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarkPlayer : MonoBehaviour
{
    #region SerializeFields
    [SerializeField]
    private float _epsilon = 0.1f;

    [SerializeField]
    private float _teleportInterval = 0.5f;
    #endregion

    #region Fields
    [Serializable]
    private struct PlayerPositionData
    {
        public float Time;
        public Vector2 Position;
    }

    /// <summary>
    /// One entry is added every 0.05 s for the life of this object, and nothing here removes
    /// entries.
    /// </summary>
    private List<PlayerPositionData> _positionHistory = new List<PlayerPositionData>();

    private Vector2 _targetPosition;
    private InputController _inputController;
    private GameObject _target;
    private IMover _mover;
    private bool _hasReachedTarget = false;
    private float _startTime;
    private FacingDirection _targDirection;
    private float _gameStartTime;
    #endregion

    private void Awake()
    {
        _mover = GetComponent<IMover>();
        _inputController = GetComponent<InputController>();
        _inputController.SetEnable(false); // Отключаем управление
    }

    private void Start()
    {
        _gameStartTime = Time.time;
        _startTime = Time.time;
        _target = FindAnyObjectByType<Player>().gameObject; // Находим игрока
        // Facing and position are captured once; _targetPosition is not updated later, so the walk
        // ends where the player stood at spawn.
        _targDirection = (_target.GetComponent<IDirection>().GetFacingDirection());
        _targetPosition = _target.transform.position;

        // Запускаем запись истории позиций
        StartCoroutine(RecordPlayerPositions());
    }

    private void Update()
    {
        // Проверяем, достиг ли DarkPlayer цели по x
        if (Mathf.Abs(transform.position.x - _targetPosition.x) <= _epsilon && !_hasReachedTarget)
        {
            // The flag makes this block run once and also stops Move from running afterwards.
            _hasReachedTarget = true;
            _inputController.SetEnable(true); // Включаем управление
            // Passes the seconds spent walking to the input controller.
            _inputController.SetWaitTime(Time.time - _startTime);
            // Uses the facing the player had at Start, not the player's current facing.
            GetComponent<IDirection>().SetFacingDirection(_targDirection);
            Debug.Log("DarkPlayer достиг цели по X! Включаем управление.");

            // Запускаем периодическую телепортацию
            float activationTime = Time.time;
            // The routine waits 0.1 s, then teleports every _teleportInterval seconds for as long
            // as the object lives.
            StartCoroutine(TeleportRoutine(activationTime));
        }

        // Плавное движение к цели по x
        if (!_hasReachedTarget)
        {
            Move();
        }
    }

    private IEnumerator RecordPlayerPositions()
    {
        while (true)
        {
            if (_target != null)
            {
                // Samples are appended in time order, and the linear bracket search in
                // GetPositionAtTime relies on that order.
                _positionHistory.Add(new PlayerPositionData
                {
                    Time = Time.time,
                    Position = _target.transform.position
                });
            }
            yield return new WaitForSeconds(0.05f); // Записываем каждые 0.05с для плавности
        }
    }

    private IEnumerator TeleportRoutine(float activationTime)
    {
        // Ждём 0.1 секунды для установки позиции
        yield return new WaitForSeconds(0.1f);

        while (true)
        {
            // The history time looked up is _startTime plus the time since activation. With spawn
            // at 10 s and arrival at 13 s, at 15 s it asks for 12 s, so the shadow retraces the
            // player's path from its own spawn, 3 s behind.
            float timeSinceActivation = Time.time - activationTime;
            // Ищем позицию в истории с учётом задержки
            Vector2? targetPosition = GetPositionAtTime(_startTime + timeSinceActivation);

            if (targetPosition.HasValue)
            {
                _mover.Teleport(targetPosition.Value);
                Debug.Log($"Телепортируем тень в позицию: {targetPosition.Value} (время: {_startTime + timeSinceActivation})");
            }
            else if (_positionHistory.Count > 0)
            {
                // Если позиция не найдена, используем последнюю известную
                var lastPosition = _positionHistory[_positionHistory.Count - 1];
                _mover.Teleport(lastPosition.Position);
                Debug.Log($"Телепортируем тень в последнюю известную позицию: {lastPosition.Position}");
            }

            yield return new WaitForSeconds(_teleportInterval);
        }
    }

    private Vector2? GetPositionAtTime(float time)
    {
        if (_positionHistory.Count == 0)
            return null;

        // Ищем две позиции, между которыми попадает нужное время
        PlayerPositionData? before = null, after = null;
        // Finds the first pair of consecutive samples that brackets the time. Samples at 1.00 s
        // and 1.05 s with a query of 1.02 s give t = 0.4 for the Lerp below.
        for (int i = 0; i < _positionHistory.Count - 1; i++)
        {
            if (_positionHistory[i].Time <= time && _positionHistory[i + 1].Time >= time)
            {
                before = _positionHistory[i];
                after = _positionHistory[i + 1];
                break;
            }
        }

        if (before.HasValue && after.HasValue)
        {
            // Интерполируем позицию для более плавного движения
            float t = (time - before.Value.Time) / (after.Value.Time - before.Value.Time);
            return Vector2.Lerp(before.Value.Position, after.Value.Position, t);
        }

        // Если время вне диапазона, берём ближайшую позицию
        if (time <= _positionHistory[0].Time)
            return _positionHistory[0].Position;
        // A time before the first sample or after the latest one returns the nearest end sample
        // instead of interpolating.
        if (time >= _positionHistory[_positionHistory.Count - 1].Time)
            return _positionHistory[_positionHistory.Count - 1].Position;

        return null;
    }

    private void Move()
    {
        // Only the sign of the x gap is used, so the shadow moves at full mover speed right up to
        // the target; Update stops it once within _epsilon.
        Vector2 direction = new Vector2(Mathf.Sign(_targetPosition.x - transform.position.x), 0).normalized;
        
        _mover.Move(direction);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an object that is both IDamageable and a Player is hit, with damage -1 and this
        // shadow as the attacker.
        if (collision.gameObject.TryGetComponent<IDamageable>(out var damageble)
            && collision.gameObject.TryGetComponent<Player>(out var player))
        {
            damageble.TakeHit(new DamageData
            {
                Attacker = this.gameObject,
                Damage = -1
            });
        }
    }
}
