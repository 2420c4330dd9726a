/// <summary>
/// Horizontal facing, Left or Right, read and set through IDirection.
/// </summary>
public enum FacingDirection
{
    Left,
    Right
}
