/*
 * Respawns units. Start collects every GameObjectSpawnPoint on this object and its children. Each
 * Spawn destroys the units from the previous spawn, then creates each point's object at that
 * point's position through ObjectCreater.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using VContainer;
using VContainer.Unity;

public class UnitSpawner : MonoBehaviour
{
    [Inject]
    private ObjectCreater _creator;

    private List<GameObject> _units;
    private List<GameObjectSpawnPoint> _spawnPoints;

    public void Start()
    {
        // Points are gathered once, so points added later are not used.
        _spawnPoints = transform.GetComponentsInChildren<GameObjectSpawnPoint>().ToList();
    }

    public void Spawn()
    {
        DropUnit();

        foreach(var point in _spawnPoints)
        {
            GameObject curUnit = _creator.GameObjectCreate(point.CurObject, point.transform.position);
            _units.Add(curUnit);
        }
    }

    private void DropUnit()
    {
        // The first call only creates the list, since nothing has been spawned yet.
        if (_units == null)
        {
            _units = new List<GameObject>();
            return;
        }

        foreach(var curUnit in _units)
        {
            Destroy(curUnit);
        }

        _units = new List<GameObject>();
    }
}
