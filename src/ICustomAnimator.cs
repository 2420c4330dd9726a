/// <summary>
/// Declares animation hooks for movement velocity, timed attack, dash and death, plus MoveMash.
/// </summary>
public interface ICustomAnimator
{
    void Move(
            UnityEngine.Vector2 velocity);

    void ExecuteAttack(float duration);

    void Dash(float duration);

    void Dead(float duration);
    void MoveMash(bool isMove, float speed);
}
