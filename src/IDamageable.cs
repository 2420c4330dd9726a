/// <summary>
/// Declares receiving a hit described by DamageData, carrying attacker and damage.
/// </summary>
public interface IDamageable
{
    void TakeHit(DamageData damageData);
}
