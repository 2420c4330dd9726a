/*
 * Activates a linked room once. Start finds the IRoom on the room object, and the first Player to
 * enter this trigger activates that room and disables the trigger.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

[RequireComponent(typeof(BoxCollider2D))]
public class RoomTrigger : MonoBehaviour
{
    [SerializeField] private GameObject _roomObj;
    private IRoom _room;
    private BoxCollider2D _boxCollider;

    private void Awake()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    public void Start()
    {
        if (_roomObj.TryGetComponent<IRoom>(out IRoom room))
        {
            _room = room;
            return;
        }
        // The log passes the room object as its context, so selecting the message in the console
        // highlights that object.
        Debug.LogError("Объект не имеет комонента IRoom", _roomObj);
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<Player>(out Player player))
        {
            _room.Activate();
            gameObject.SetActive(false);
        }
    }
}
