/// <summary>
/// Declares activate and deactivate hooks plus Interact, the call that performs the interaction.
/// </summary>
public interface IInteractable
{
    void Activate();
    void Deactivate();
    void Interact();
}
