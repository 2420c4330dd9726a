/*
 * Runs the level. Start spawns the player at the current room's spawn transform through
 * ObjectCreater and starts gameplay music. Restart returns the player to that spawn, destroys any
 * shadow, and resets the room and every stored bullet. ActivateRoom spawns a shadow at the room's
 * restart point when asked, and SetCurRoom changes which room these calls use.
 */
using UnityEngine;
using VContainer;

public class StartController : MonoBehaviour
{
    [SerializeField]
    private Player _player;

    [SerializeField]
    private DarkPlayer _darkPlayer;

    [SerializeField]
    private GameObject _curRoomObj;

    [Inject]
    private ObjectCreater _objectCreater;

    [Inject]
    private BulletStorage _bulletStorage;

    [Inject]
    private MusicController _musicController;

    private Player _curPlayer;
    private DarkPlayer _curDarkPlayer;

    private IRoom _room;

    private void Start()
    {
        // Start expects _curRoomObj to carry an IRoom, because its spawn transform is used
        // immediately.
        _room = _curRoomObj.GetComponent<IRoom>();
        var newPlayer = _objectCreater.GameObjectCreate(_player.gameObject, _room.GetSpawnPlayerTransform());
        _curPlayer = newPlayer.GetComponent<Player>();

        _musicController.PlayGamePlayMusic();
    }

    public void SetCurRoom(IRoom room)
    {
        _room = room;
    }

    public void Restart()
    {
        if (_room == null) return;

        // Teleporting through Player makes the camera snap to the respawned player.
        _curPlayer.Teleport(_room.GetSpawnPlayerTransform().position);
        if (_curDarkPlayer != null)
        {
            Destroy(_curDarkPlayer.gameObject);
            _curDarkPlayer = null;
        }

        _room.Restart();
        foreach(var bullet in _bulletStorage.GetBullets())
        {
            bullet.Restart();
        }
    }

    public void ActivateRoom(bool spawnDarkPlayer)
    {
        // At most one shadow exists at a time; further calls do nothing until Restart destroys it.
        if (spawnDarkPlayer && _curDarkPlayer == null)
        {
            var newDarkPlayer = _objectCreater.GameObjectCreate(_darkPlayer.gameObject, _room.GetRestartDarkPlayerTransform());
            _curDarkPlayer = newDarkPlayer.GetComponent<DarkPlayer>();
        }
    }
}
