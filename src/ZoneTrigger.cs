/*
 * On each physics step that a Player stays inside this trigger, passes it this zone's transform.
 */
using UnityEngine;

public class ZoneTrigger : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player>(out Player player))
        {
            player.SetZone(transform);
        }
    }
}
