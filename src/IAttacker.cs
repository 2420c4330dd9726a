/// <summary>
/// Declares attacking toward a target position in two variants, plus ammo count and reload.
/// </summary>
public interface IAttacker
{
    void ExecuteAttack(UnityEngine.Vector2 targetPosition);
    void ExecuteAttackX(UnityEngine.Vector2 targetPosition);
    int GetAmmo();
    void ReloadAmmo();
}
