/// <summary>
/// Identifies pause sources; only GameMenuPause is defined here.
/// </summary>
public enum PauseId
{
    GameMenuPause
}
