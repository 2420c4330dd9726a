/*
 * Lifetime scope with no Configure override, so it adds no registrations.
 */
using VContainer;
using VContainer.Unity;

public class SceneScreenScope : LifetimeScope
{
    
}
