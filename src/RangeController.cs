/*
 * Makes a ranged enemy face the player and fire horizontally when the player is in range and
 * nearly level with it. The player lookup is retried every physics step while none is found.
 */
using UnityEngine;

public class RangeController : BaseController
{
    [SerializeField]
    private float _agrDistanceX = 5f;
    [SerializeField]
    private float _epsDistanceY = 0.2f;

    private IAttacker _attacker;
    private IDirection _direction;
    private Player _player;

    private void Awake()
    {
        _direction = GetComponent<IDirection>();
        _attacker = GetComponent<IAttacker>();
    }

    private void Start()
    {
        _player = FindAnyObjectByType<Player>();
    }
    private void FindPlayer()
    {
        _player = FindAnyObjectByType<Player>();
    }

    private void FixedUpdate()
    {
        if (_player == null)
        {
            FindPlayer();
            Debug.Log("yalog");
        }
        if (_player == null)
        {
            return;

        }
        // With _epsDistanceY 0.2, a player 0.3 units higher is ignored even when right next to the
        // enemy.
        if (Mathf.Abs(_player.transform.position.y - transform.position.y) > _epsDistanceY)
        {
            return;
        }
        // The range check uses full 2D distance. With the default 5, a player 4 right and 0.1 up
        // passes at about 4.001.
        if (Vector2.Distance(_player.transform.position, transform.position) > _agrDistanceX)
        {
            return;
        }
        _direction.SetDirection(_player.transform.position-transform.position);
        // The target keeps the enemy's own y, so the requested shot is level.
        _attacker.ExecuteAttackX(new Vector2(_player.transform.position.x, transform.position.y));
    }
}
