/*
 * Builds the root dependency container. Components placed in the scene are handed over as
 * ready-made instances. Saved settings are loaded, passed to the audio setup and only then
 * registered. The shared services follow as singletons, so each container holds one shared
 * instance of each. Addressable loading and instantiation are registered under interfaces, so
 * consumers resolve the interface and never the concrete controller.
 */
using Assets.Scripts.App.Resources;
using caldadex.Assets.Scripts.Game.Inventory;
using LorraVia.Assets.Scripts.UI;
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace Assets.Scripts.App.Scene
{
    /// <summary>
    /// The App scope, kept across scene loads: it registers what every scene uses, and the scene
    /// scopes take it as their parent. The saved volumes reach the mixer when it is built.
    /// </summary>
    public class GameSceneScope : LifetimeScope
    {
        [SerializeField]
        private MusicController _musicController;

        [SerializeField]
        private CoroutineRunner _coroutineRunner;

        [SerializeField]
        private RootUI _rootUI;

        [SerializeField]
        private AudioSettingsSetuper _audioSettingsSetuper;

        [SerializeField]
        private ModifierBank _modifierBank;

        protected override void Configure(IContainerBuilder builder)
        {
            builder.RegisterInstance(_musicController);
            builder.RegisterInstance(_coroutineRunner);
            builder.RegisterInstance(_rootUI);
            builder.RegisterInstance(_audioSettingsSetuper);
            builder.RegisterInstance(_modifierBank);

            // Settings are loaded during Configure, so the audio setup receives them before
            // anything can resolve them, and anything resolving Settings later gets this same
            // object.
            var settings = Settings.LoadAndApply();
            _audioSettingsSetuper.Setup(settings);
            builder.RegisterInstance(settings);

            // AsSelf plus As maps both SceneService and ISceneAsyncLoader to one registration, so
            // both resolve to the same singleton.
            builder.Register<SceneService>(Lifetime.Singleton).AsSelf().As<ISceneAsyncLoader>();
            builder.Register<Pause>(Lifetime.Singleton);
            builder.Register<UIController>(Lifetime.Singleton);
            builder.Register<TypingAudio>(Lifetime.Singleton);
            builder.Register<ItemGenerator>(Lifetime.Singleton);
            builder.Register<InventorySlotViewProvider>(Lifetime.Singleton);
            builder.Register<DialogController>(Lifetime.Singleton);
            // Tag registrations are added into this same builder, so they share this scope's
            // lifetime.
            Tags.CreateTags(builder);

            builder.Register<AddressableLoadAsyncOperationSafetyController>(Lifetime.Singleton)
                .As<IAddressableLoadAsyncOperationSafetyController>();
            builder.Register<AddressableInstantiateAsyncSafetyOperationController>(Lifetime.Singleton)
                .As<IAddressableInstantiateAsyncSafetyOperationController>();
            builder.Register<AddressableManagementFacade>(Lifetime.Singleton).As<IAddressableManagementFacade>();
        }
    }
}
