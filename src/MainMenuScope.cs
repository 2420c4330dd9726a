/*
 * VContainer lifetime scope for the main menu that adds no registrations of its own.
 */
using VContainer;
using VContainer.Unity;

public class MainMenuScope : LifetimeScope
{
    protected override void Configure(IContainerBuilder builder)
    {

    }
}
