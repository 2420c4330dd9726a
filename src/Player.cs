/*
 * Links the player to the injected FollowCamera. Start makes the camera follow this object, and
 * SetZone forwards camera bounds. Teleport moves through the IMover, then re-targets the camera so
 * it snaps instead of panning.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using VContainer;

public class Player : MonoBehaviour
{
    [Inject]
    private FollowCamera _followCamera;

    private IMover _mover;

    private void Awake()
    {
        _mover = GetComponent<IMover>();
    }

    private void Start()
    {
        _followCamera.SetTarget(this.transform);
    }

    public void SetZone(Transform tranform)
    {
        _followCamera.SetZone(tranform);
    }

    public void Teleport(Vector2 pos)
    {
        _mover.Teleport(pos);
        _followCamera.SetTarget(this.transform);
    }
}
