/// <summary>
/// Declares paired Activate and Deactivate calls for objects that can be toggled.
/// </summary>
public interface IActivatable
{
    void Activate();
    void Deactivate();
}
