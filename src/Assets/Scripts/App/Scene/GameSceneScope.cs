using VContainer;
using VContainer.Unity;

namespace Assets.Scripts.App.Scene
{
    /// <summary>
    /// Registers nothing of its own yet.
    /// </summary>
    public class GameSceneScope : LifetimeScope
    {
        protected override void Configure(IContainerBuilder builder)
        {
        }
    }
}
