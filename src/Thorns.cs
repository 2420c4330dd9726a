/*
 * Trigger hazard that hits anything with an IDamageable component on entry, passing itself as the
 * attacker and the serialized damage value.
 */
using UnityEngine;

public class Thorns : MonoBehaviour
{
    [SerializeField]
    private int _damage = -1;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<IDamageable>(out var damageble))
        {
            damageble.TakeHit(new DamageData
            {
                Attacker = this.gameObject,
                Damage = _damage
            });
        }
    }
}
