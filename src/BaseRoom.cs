/*
 * Runs a room. Activate makes the room the StartController's current room, spawns its units and
 * activates every collected IActivatable. Restart first deactivates the collected IInteractables
 * and then calls Activate again. Both lists are gathered once in Start, so Activate and Restart
 * depend on Start having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VContainer;

public class BaseRoom : MonoBehaviour, IRoom
{
    [SerializeField] private bool _darkPlayerReady = true;
    [SerializeField] private UnitSpawner _unitSpawner;
    [Inject] private StartController _startController;
    [SerializeField] private Transform _playerSpawner;
    [SerializeField] private Transform _darkSpawner;
    [SerializeField] private GameObject activeObjects;
    [SerializeField] private GameObject interactObjects;

    private List<IActivatable> _activatables;
    private List<IInteractable> _interactables;


    private void Start()
    {
        // GetComponentsInChildren also checks the container itself and by default skips inactive
        // children, so objects that are disabled at Start are left out of both lists.
        _activatables = activeObjects.GetComponentsInChildren<IActivatable>().ToList();
        _interactables = interactObjects.GetComponentsInChildren<IInteractable>().ToList();
    }

    public void Activate()
    {
        _startController.SetCurRoom(this);
        _startController.ActivateRoom(_darkPlayerReady);
        _unitSpawner.Spawn();
        foreach (IActivatable activatable in _activatables)
        {
            activatable.Activate();
        }
    }

    public void Restart()
    {
        foreach (IInteractable interactable in _interactables)
        {
            interactable.Deactivate();
        }
        Activate();
    }

    public Transform GetSpawnPlayerTransform()
    {
        return _playerSpawner;
    }
    
    public Transform GetRestartDarkPlayerTransform()
    {
        return _darkSpawner;
    }
}
