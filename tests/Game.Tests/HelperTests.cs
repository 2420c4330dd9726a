/*
 * Checks a set of small game helpers against the test host's simulated engine. The helpers covered
 * are debug scripts, the addressables facade, the scene service, an observable value, float
 * parsing, persisted settings, UI sizing components and a dialog cooldown check. Most tests start
 * the app scope with App(), create objects inside Engine.BuildScene, advance frames with
 * Engine.Step or Engine.Run, and then inspect the scene or the captured Debug log through Logged
 * and Errors. Loads, scene switches and awake callbacks are deferred to the next step, so asserts
 * placed before and after each step pin down when a result appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.App.Resources;
using Assets.Scripts.App.Scene;
using Cysharp.Threading.Tasks;
using Host;
using LorraVia.Assets.Scripts.UI;
using mellelia.React;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VContainer;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The unqualified helpers used below (App, Resolve, Pointer, Tap, Logged, Errors) come from
    /// the World base class.
    /// </summary>
    public class HelperTests : World
    {
        [Fact]
        public void Job36_DebugScriptsLogAndWriteWhatTheyShow()
        {
            // App() is called only to build the application scope; its return value is not needed
            // here.
            App();
            TextMeshProUGUI text = null;
            DropdownSample sample = null;
            GameObject hover = null;
            // Everything is created inside the BuildScene callback so the objects already exist
            // when the first Step runs their startup code.
            Engine.BuildScene(() =>
            {
                var generator = new GameObject("Gen", typeof(GenTest));
                // Adding the generator to the scope's autoInjectGameObjects list lets the
                // container inject its dependencies when the scope builds.
                new GameObject("Scope", typeof(SceneScreenScope)).GetComponent<SceneScreenScope>().autoInjectGameObjects.Add(generator);
                sample = new GameObject("Sample", typeof(DropdownSample)).GetComponent<DropdownSample>();
                text = sample.gameObject.Child("Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                TMP_Dropdown Dropdown(string name) => sample.gameObject.Child(name, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
                // Set assigns the sample's serialized fields by name: one text field and two
                // dropdowns, one with a placeholder and one without.
                sample.Set("text", text).Set("dropdownWithoutPlaceholder", Dropdown("Plain")).Set("dropdownWithPlaceholder", Dropdown("Placeholder"));
                hover = new GameObject("Hover", typeof(ButtonHoverDebug));
                new GameObject("Test", typeof(TestScript));
            });
            // One step runs startup for every created object before the interactions below.
            Engine.Step();

            // With both dropdowns untouched at index 0, the click writes "Selected values:\n0 - 0"
            // into the text.
            sample.OnButtonClick();
            // Enter and then exit on the hover object must each produce its own log line.
            Pointer(hover, ExecuteEvents.pointerEnterHandler);
            Pointer(hover, ExecuteEvents.pointerExitHandler);
            // The space tap accounts for the "skip" and "Jump" lines checked below.
            Tap("space");

            Assert.True(Logged("create: EquipmentItem"));
            Assert.Equal("Selected values:\n0 - 0", text.text);
            Assert.True(Logged("На кнопку навелись!") && Logged("Курсор ушел с кнопки."));
            Assert.True(Logged("skip") && Logged("Jump"));
        }

        [Fact]
        public void Job37_TheAddressablesFacadeSharesLoadsAndDropsFailuresAndReleases()
        {
            // Resolve takes the facade from the container of the scope that App() returns.
            var facade = Resolve<IAddressableManagementFacade>(App());
            GameObject crate = Engine.Prefab("Crate", null);
            // Register maps the key "crate" to the prefab in the host's addressables, so loads by
            // that key and by the AssetReference below resolve to it.
            Addressables.Register("crate", crate);
            var reference = new AssetReference("crate");

            // Two loads of one key are started before any step; they share one underlying load, so
            // exactly one "load 'crate'" record appears and both tasks return the same prefab.
            Task<AssetReferenceAsyncOperationResult<GameObject>> first = facade.LoadByKeyAsyncSafety<GameObject>("crate");
            Task<AssetReferenceAsyncOperationResult<GameObject>> second = facade.LoadByKeyAsyncSafety<GameObject>("crate");
            // A load completes only on a step, never synchronously inside the call.
            Assert.False(first.IsCompleted);
            Engine.Step();
            Assert.Same(crate, first.Result.Asset);
            Assert.Same(crate, second.Result.Asset);
            Assert.Single(Debug.Records, r => r.message == "load 'crate'");

            // Both requests for an unregistered key share one load that ends with Failed status
            // and logs the failure.
            Task<AssetReferenceAsyncOperationResult<GameObject>> missing = facade.LoadByKeyAsyncSafety<GameObject>("ghost");
            Task<AssetReferenceAsyncOperationResult<GameObject>> missingToo = facade.LoadByKeyAsyncSafety<GameObject>("ghost");
            Engine.Step();
            Assert.Equal(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Failed, missing.Result.Status);
            Assert.Equal(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Failed, missingToo.Result.Status);
            Assert.True(Logged("Failed to load asset: [ghost]"));
            // A third request after the failure starts a fresh load, giving two "load 'ghost'"
            // records in total, so a failed result is not kept.
            facade.LoadByKeyAsyncSafety<GameObject>("ghost");
            Assert.Equal(2, Debug.Records.Count(r => r.message == "load 'ghost'"));

            // An instantiation and a load of the same reference are started in one frame; after
            // the step the result is the prefab's clone in the scene.
            Task<AssetReferenceAsyncOperationResult<GameObject>> made = facade.InstantiateAsyncSafety(reference);
            facade.LoadAssetAsyncSafety<GameObject>(reference);
            Engine.Step();
            GameObject instance = made.Result.Asset;
            Assert.Same(GameObject.Find("Crate(Clone)"), instance);
            // Once finished, further requests on that reference complete immediately from the
            // stored results.
            Assert.True(facade.InstantiateAsyncSafety(reference).IsCompleted);
            Assert.True(facade.LoadAssetAsyncSafety<GameObject>(reference).IsCompleted);
            // Releasing the reference destroys the instance on the next step and drops the stored
            // results, so new requests are pending again.
            facade.ReleaseAssetReference<GameObject>(reference);
            Engine.Step();
            Assert.True(instance == null);
            Assert.False(facade.InstantiateAsyncSafety(reference).IsCompleted);
            Assert.False(facade.LoadAssetAsyncSafety<GameObject>(reference).IsCompleted);

            // Releasing null does not throw; each call only logs its message.
            facade.ReleaseAddressableInstance(null);
            facade.ReleaseAddressableAsset(null);
            Assert.True(Logged("Fauled to release instance") && Logged("Try remove a null asset"));
        }

        [Fact]
        public void Job38_SceneServiceLoadsByNameAndIdAtTheNextFrameAndRaisesScenLoaded()
        {
            // The service is registered both as itself and as ISceneAsyncLoader, and both
            // resolutions must yield the same instance.
            GameSceneScope app = App();
            var service = Resolve<SceneService>(app);
            Assert.Same(service, app.Container.Resolve<ISceneAsyncLoader>());
            // RegisterScene maps a scene name to a builder that creates that scene's content when
            // it loads.
            Engine.RegisterScene("MainMenu", () => new GameObject("Menu"));
            Engine.RegisterScene("Act1", () => new GameObject("Forest"));
            GameObject old = null;
            Engine.BuildScene(() => old = new GameObject("Old"));
            int loaded = 0;
            service.ScenLoaded += () => loaded++;

            // The load is deferred: on the next step the scene swaps, the old scene's objects are
            // destroyed, the App object survives, and ScenLoaded fires once.
            service.LoadSceneByName("Act1");
            Assert.Equal(0, loaded);
            Engine.Step();
            Assert.Equal(1, loaded);
            Assert.NotNull(GameObject.Find("Forest"));
            Assert.True(old == null);
            Assert.NotNull(GameObject.Find("App"));

            service.LoadMainMenu();
            Engine.Step();
            Assert.NotNull(GameObject.Find("Menu"));
            // LoadAndActivateAsync finishes only on the step that loads the scene; the counter
            // reaches 3 after Act1, MainMenu and Act1 again.
            UniTask load = service.LoadAndActivateAsync(SceneId.Act1);
            Assert.False(load.GetAwaiter().IsCompleted);
            Engine.Step();
            Assert.True(load.GetAwaiter().IsCompleted);
            Assert.Equal(3, loaded);

            // An unregistered name leaves Act1 active and raises no event, so the count stays 3.
            service.LoadSceneByName("Nowhere");
            Engine.Step();
            Assert.Equal("Act1", Engine.ActiveScene);
            Assert.Equal(3, loaded);
            // SceneId converts to and from scene names: None gives an empty string and an
            // unrecognised name gives Unknown.
            Assert.Equal("MainMenu", SceneId.MainMenu.ToSceneName());
            Assert.Equal(string.Empty, SceneId.None.ToSceneName());
            Assert.Equal(SceneId.Act1, SceneIdExtensions.FromSceneName("Act1"));
            Assert.Equal(SceneId.Unknown, SceneIdExtensions.FromSceneName("Nowhere"));
        }

        [Fact]
        public void Job39_ObservableValueNotifiesChangesOnceEachAndSurvivesAThrowingSubscriber()
        {
            var value = new ObservableValue<int>(1);
            var seen = new List<int>();
            Action<int> record = seen.Add;
            // This subscriber always throws; it is added without immediate invocation and must not
            // stop later subscribers.
            value.Subscribe(_ => throw new InvalidOperationException("boom"));
            // Passing true invokes the handler at once with the current value 1; subscribing the
            // same delegate again adds no second entry, so seen holds a single 1.
            value.Subscribe(record, true);
            value.Subscribe(record, true);
            Assert.Equal(new[] { 1 }, seen);

            // Setting the unchanged value 1 notifies nobody; the change to 2 reaches record once,
            // and the throwing handler's exception is logged as one error rather than propagated.
            value.SetValue(1);
            value.SetValue(2);
            Assert.Equal(new[] { 1, 2 }, seen);
            Assert.Equal(1, Errors());

            // After one unsubscribe the change to 3 updates Value but no longer reaches record.
            value.Unsubscribe(record);
            value.SetValue(3);
            Assert.Equal(new[] { 1, 2 }, seen);
            Assert.Equal(3, value.Value);
        }

        [Fact]
        public void Job40_FloatParseReadsACommaAndFallsBackToOne()
        {
            // Surrounding spaces are trimmed and a comma is read as the decimal point: " 1,5 "
            // gives 1.5, while "0.25" still parses and logs no error.
            Assert.Equal(1.5f, FloatParse.Parse(" 1,5 "));
            Assert.Equal(0.25f, FloatParse.Parse("0.25"));
            Assert.Equal(0, Errors());
            // Unparseable text falls back to 1 and logs the offending input.
            Assert.Equal(1f, FloatParse.Parse("быстро"));
            Assert.True(Logged("Failed to parse cooldown value: 'быстро'"));
        }

        [Fact]
        public void Job41_SettingsSaveAndLoadThroughPlayerPrefs()
        {
            // A new Settings starts from defaults: music 0.6, text speed 0.03, text size 38.
            var settings = new Settings();
            Assert.Equal(0.6f, settings.MusicVolume);
            Assert.Equal(0.03f, settings.TextSpeed);
            Assert.Equal(38, settings.GetTextSize());
            settings.MasterVolume = 0.2f;
            settings.TextSpeed = 0.05f;
            settings.SetResolution(new Vector2Int(1280, 720), false);
            // Save writes to PlayerPrefs, and those values must survive Engine.Reset, which
            // otherwise clears the screen and scene state.
            settings.Save();

            Engine.Reset();
            // LoadAndApply reads the saved values and also applies the resolution, so Screen
            // becomes 1280 wide and windowed.
            Settings loaded = Settings.LoadAndApply();

            Assert.Equal(0.2f, loaded.MasterVolume);
            Assert.Equal(0.05f, loaded.TextSpeed);
            Assert.Equal(1280, Screen.width);
            Assert.False(Screen.fullScreen);
            // ResetToDefaults restores volume 0.6 and fullscreen.
            loaded.ResetToDefaults();
            Assert.Equal(0.6f, loaded.MasterVolume);
            Assert.True(loaded.Fullscreen);
        }

        [Fact]
        public void Settings_FallBackForAnUnknownTextSizeAndSkipAnEmptyResolution()
        {
            var settings = new Settings();
            int? size = null;
            settings.TextSizeChanged += s => size = s;

            // Index 9 is stored as given but has no matching size, so the event reports the
            // fallback 38; index 0 reports 28.
            settings.SetTextSize(9);
            Assert.Equal(9, settings.TextSizeIndex);
            Assert.Equal(38, size);
            settings.SetTextSize(0);
            Assert.Equal(28, size);

            // A zero width makes the stored resolution unusable, so applying leaves the screen at
            // 1920 wide and fullscreen.
            settings.SetResolution(new Vector2Int(0, 720), false);
            settings.ApplyScreenSettings();
            Assert.Equal(1920, Screen.width);
            Assert.True(Screen.fullScreen);
        }

        [Fact]
        public void Job42_RootUIWaitsForAwakeResizersPlaceThemselvesAndImagesLoop()
        {
            RootUI root = null;
            UniTask<Canvas> canvasTask = default;
            Engine.BuildScene(() =>
            {
                // A 1000×500 canvas whose GetCanvasAsync stays pending until the step runs the
                // component's Awake.
                var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(RootUI));
                ((RectTransform)canvas.transform).sizeDelta = new Vector2(1000f, 500f);
                root = canvas.GetComponent<RootUI>();
                canvasTask = root.GetCanvasAsync();
                Assert.False(canvasTask.GetAwaiter().IsCompleted);
            });
            Engine.Step();
            Assert.Same(root.GetComponent<Canvas>(), canvasTask.GetAwaiter().GetResult());
            // Percentages are taken of the canvas size: 50% of 1000 is 500 and 10% of 500 is 50.
            Assert.Equal(new Vector2(500f, 50f), root.GetSizeFromPercent(50f, 10f));

            // Reset discards the first scene so the second part runs against the app's RootCanvas.
            Engine.Reset();
            App();
            RawImage image = null;
            GameObject resizer = null;
            Engine.BuildScene(() =>
            {
                // The resizer's offset (10, 20) is read as percentages of the screen size.
                resizer = GameObject.Find("RootCanvas").UI("Resizer", typeof(UIPersentResizer));
                resizer.GetComponent<UIPersentResizer>().offset = new Vector2(10f, 20f);
                new GameObject("Scope", typeof(SceneScreenScope)).GetComponent<SceneScreenScope>().autoInjectGameObjects.Add(resizer);
                var looping = new GameObject("Sky", typeof(RawImage), typeof(LoopingImage));
                image = looping.GetComponent<RawImage>();
                looping.GetComponent<LoopingImage>().Set("image", image).Set("speed", new Vector2(0.1f, 0f));
            });
            // The position is set by the time BuildScene returns, without a step: on the default
            // 1920×1080 screen, 10% of 1920 is 192 and 20% of 1080 is 216.
            Assert.Equal(new Vector3(192f, 216f, 0f), resizer.transform.localPosition);
            // A resolution change repositions it immediately: 10% of 1000 and 20% of 500 are both
            // 100.
            Screen.SetResolution(1000, 500, true);
            Assert.Equal(new Vector3(100f, 100f, 0f), resizer.transform.localPosition);

            // One second at speed 0.1 shifts uvRect.x by 0.1 while the width stays 1.
            Engine.Run(1f);
            Assert.Equal(0.1f, image.uvRect.x, 3);
            Assert.Equal(1f, image.uvRect.width);
        }

        /// <summary>
        /// Exposes DialogWindowBase's CheckCooldown so the test can call it directly.
        /// </summary>
        private class TestWindow : DialogWindowBase
        {
            public float Check(float cooldown) => CheckCooldown(cooldown);
        }

        [Fact]
        public void CheckCooldown_RejectsOnlyNegativeValues()
        {
            var window = new TestWindow();
            Assert.Equal(0f, window.Check(0f));
            Assert.Equal(0.5f, window.Check(0.5f));
            Assert.Throws<ArgumentException>(() => window.Check(-0.1f));
        }
    }
}
