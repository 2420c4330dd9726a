/// <summary>
/// Declares a dash action and a check for whether dashing is ready.
/// </summary>
public interface IDasher
{
    void Dash();
    bool isDasherReady();
}
