/*
 * VContainer scope for gameplay that registers four scene components as ready-made instances, so
 * [Inject] fields of those types receive these exact objects.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

public class GameplayScope : LifetimeScope
{
    [SerializeField]
    private FollowCamera _followCamera;

    [SerializeField]
    private ObjectCreater _objectCreater;

    [SerializeField]
    private StartController _startController;

    [SerializeField]
    private BulletStorage _bulletStorage;
    
    protected override void Configure(IContainerBuilder builder)
    {
        builder.RegisterInstance(_followCamera);
        builder.RegisterInstance(_objectCreater);
        builder.RegisterInstance(_startController);
        builder.RegisterInstance(_bulletStorage);
    }
}
