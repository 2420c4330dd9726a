/// <summary>
/// Enumerates seven animation states, from Idle through attack, dash and jumps to Dead.
/// </summary>
internal enum AnimState
{
    Idle,
    Move,
    Attack,
    Dash,
    Jump,
    Fall,
    Dead
}
