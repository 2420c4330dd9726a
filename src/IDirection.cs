/// <summary>
/// Declares reading and setting facing, setting a direction vector, and toggling SetActiveSwap.
/// </summary>
public interface IDirection
{
    FacingDirection GetFacingDirection();

    void SetDirection(
            UnityEngine.Vector2 direction);

    void SetActiveSwap(bool active);

    void SetFacingDirection(FacingDirection facingDirection);
}
