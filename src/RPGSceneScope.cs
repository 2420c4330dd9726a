/*
 * Registers scene-wide dependencies with VContainer: two providers as singletons, plus a
 * PlayerStats built once from the inspector's default stats, and the inspector-assigned
 * description provider and colors as shared instances.
 */
using caldadex.Assets.Scripts.Game.Inventory;
using caldadex.Assets.Scripts.UI.Invetnory;
using VContainer;
using VContainer.Unity;

public class RPGSceneScope : LifetimeScope
{
    public DescriptionViewProvider descriptionViewProvider;
    public DescriptionColors colors;
    public Stats _defaultStats = new Stats();
    protected override void Configure(IContainerBuilder builder)
    {
        var stats = new PlayerStats(_defaultStats);
        builder.Register<ActionPanelProvider>(Lifetime.Singleton);
        builder.Register<ChestViewProvider>(Lifetime.Singleton);
        builder.RegisterInstance(stats);
        builder.RegisterInstance(descriptionViewProvider);
        builder.RegisterInstance(colors);
    }
}
