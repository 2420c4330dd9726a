/*
 * Exercises the dialogue system on the simulated engine. Each test calls Scene to build the App
 * scene, a Russian string table, the default art and a scene with a SceneScreenScope, then drives
 * the returned DialogController with stories written as DialogueAsset text. Window prefabs are
 * assembled in code, and WindowPanel gives both window kinds the same panel, text and two choice
 * buttons. Time moves only through Engine.Run and Engine.Step, so every check follows a set number
 * of frames or seconds. Both fields are set inside Scene, so it must run before either is used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.App.Scene;
using Host;
using Solrodex;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class DialogueTests : World
    {
        /// <summary>
        /// _app is the App scope that the controller and services are resolved from; _scope is the
        /// test scene's scope, assigned inside Scene's build callback.
        /// </summary>
        private GameSceneScope _app;
        private SceneScreenScope _scope;

        /// <summary>
        /// Builds the part both window kinds share: a Panel holding Choice0 and Choice1 buttons,
        /// each with a Label text, and a Text field. The root must already carry a DialogChoise,
        /// since the buttons are written into it.
        /// </summary>
        private static GameObject WindowPanel(GameObject root, DialogWindowBase window)
        {
            GameObject panel = root.UI("Panel");
            var buttons = new List<Button>();
            for (int i = 0; i < 2; i++)
            {
                GameObject button = panel.UI("Choice" + i, typeof(Button));
                button.UI("Label", typeof(TextMeshProUGUI));
                buttons.Add(button.GetComponent<Button>());
            }
            root.GetComponent<DialogChoise>().Set("_choiceButtons", buttons);
            window.Set("_displayText", panel.UI("Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>()).Set("_dialogWindow", panel);
            return panel;
        }

        /// <summary>
        /// Adds a Name text, Left and Right character pictures, and Background and OldBackground
        /// pictures, each an Image with an AspectRatioFitter, plus a plain Black rect. Left and
        /// Right go into the sprite list in that order, so slot 0 is Left and slot 1 is Right.
        /// </summary>
        private static GameObject WindowPrefab() => Engine.Prefab("DialogWindow", root =>
        {
            DialogWindow window = root.AddComponent<DialogWindow>();
            GameObject panel = WindowPanel(root, window);
            GameObject Picture(string name) => panel.UI(name, typeof(Image), typeof(AspectRatioFitter));
            window.Set("_displayName", panel.UI("Name", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>())
                .Set("_characterSprites", new List<GameObject> { Picture("Left"), Picture("Right") })
                .Set("_backGround", Picture("Background"))
                .Set("_oldBackGround", Picture("OldBackground"))
                .Set("_transBlack", (RectTransform)panel.UI("Black").transform);
        }, typeof(RectTransform));

        /// <summary>
        /// The App scene, a string table, the default art, and a scene whose scope injects the
        /// default window's creator and the given objects.
        /// </summary>
        private DialogController Scene(params GameObject[] more)
        {
            // App is built before BuildScene so that the new scene's scope finds a kept parent
            // scope when it wakes.
            _app = App();
            Addressables.Register("default", SceneFile.BlankSprite());
            // The table's name matches the collection name Asset sets. Its two keys serve the
            // choice tests, and Job27 relies on go_up being absent from it.
            var table = new StringTable("Dialogs", "ru");
            table.AddEntry("go_left", "Налево");
            table.AddEntry("go_right", "Направо");
            LocalizationSettings.StringDatabase.AddTable(table);
            Engine.BuildScene(() =>
            {
                var creator = new GameObject("WindowCreator", typeof(DialogWindowCreator));
                creator.GetComponent<DialogWindowCreator>().Set("_windowPrefab", WindowPrefab());
                _scope = new GameObject("Scope", typeof(SceneScreenScope)).GetComponent<SceneScreenScope>();
                _scope.autoInjectGameObjects.Add(creator);
                _scope.autoInjectGameObjects.AddRange(more);
            });
            // The controller comes from the App scope rather than the scene scope, so it outlives
            // the scene built here.
            return Resolve<DialogController>(_app);
        }

        private static DialogueAsset Asset(string story)
        {
            // The story text becomes the ink file. The collection name points localized lookups at
            // the Dialogs table registered in Scene.
            var asset = ScriptableObject.CreateInstance<DialogueAsset>();
            asset.inkFile = new TextAsset(story);
            asset.stringTableCollectionName = "Dialogs";
            return asset;
        }

        /// <summary>
        /// Takes the Text under the first DialogWindow found, which in these tests is the single
        /// default window.
        /// </summary>
        private static TextMeshProUGUI Line() => Named(Object.FindAnyObjectByType<DialogWindow>().gameObject, "Text").GetComponent<TextMeshProUGUI>();

        [Fact]
        public void Job22_AZoneTriggerPlaysAStoryTypedLineByLineInTheDefaultWindow()
        {
            DialogController controller = Scene();
            GameObject walker = null;
            // The walker starts at x = 10, outside the zone at the origin, so the trigger can only
            // fire once the test moves it in.
            Add(_scope, () =>
            {
                var zone = new GameObject("Zone", typeof(BoxCollider2D), typeof(ZoneDialogTrigger));
                zone.GetComponent<BoxCollider2D>().isTrigger = true;
                ZoneDialogTrigger trigger = zone.GetComponent<ZoneDialogTrigger>();
                trigger.dialogueAsset = Asset("Привет, путник.\nПрощай.");
                // The mask has only the player layer's bit set, matching the layer given to the
                // walker below.
                trigger.playerLayer = 1 << GameScenes.PlayerLayer;
                walker = zone.Child("Walker", typeof(Rigidbody2D), typeof(BoxCollider2D));
                // The body is kinematic, so physics never moves it; the test places it by hand.
                walker.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                walker.layer = GameScenes.PlayerLayer;
                walker.transform.position = new Vector3(10f, 0f, 0f);
                return zone;
            });
            int ended = 0;
            controller.EndDialog += () => ended++;

            walker.transform.position = Vector3.zero;
            // After 0.25 s the first line is shown but only partly typed: 2 to 6 of its 15
            // characters.
            Engine.Run(0.25f);
            TextMeshProUGUI line = Line();
            Assert.Equal("Привет, путник.", line.text);
            Assert.InRange(line.maxVisibleCharacters, 2, 6);
            // Text size step 4 gives the line a maximum font size of 200.
            Resolve<Settings>(_app).SetTextSize(4);
            Assert.Equal(200f, line.fontSizeMax);

            Tap("space");
            Engine.Run(0.3f);
            // After a space tap and a further 0.3 s, the whole first line is visible.
            Assert.Equal(line.text.Length, line.maxVisibleCharacters);
            controller.NextPhrase();
            Assert.Equal("Прощай.", line.text);
            Engine.Run(0.5f);
            // "Прощай." has 7 characters, so 0.5 s of typing shows all of it.
            Assert.Equal(7, line.maxVisibleCharacters);
            // Advancing past the last line ends the dialogue: the window hides and EndDialog is
            // raised once.
            controller.NextPhrase();

            Assert.False(line.gameObject.activeInHierarchy);
            Assert.Equal(1, ended);
            // Leaving the zone for a frame and walking back in does not replay the story, so the
            // window stays hidden.
            walker.transform.position = new Vector3(10f, 0f, 0f);
            Engine.Step();
            walker.transform.position = Vector3.zero;
            Engine.Run(0.25f);
            Assert.False(line.gameObject.activeInHierarchy);
        }

        [Fact]
        public void Job23_ChoicesAreLabelledButtonsAndPickingOneContinuesTheStory()
        {
            // The object stays inactive until Scene has built the scope, which injects it through
            // autoInjectGameObjects. Activating it afterwards lets it start with its members
            // already set.
            var start = new GameObject("Start", typeof(DialogStart));
            start.SetActive(false);
            start.GetComponent<DialogStart>().dialogueAsset = Asset("Куда пойдём?\n* go_left\n* go_right\nПошли.");
            DialogController controller = Scene(start);
            start.SetActive(true);

            Engine.Run(1f);
            GameObject window = Object.FindAnyObjectByType<DialogWindow>().gameObject;
            // Button labels are the keys looked up in the table: go_left gives Налево and go_right
            // gives Направо.
            Assert.Equal("Налево", Named(window, "Choice0").GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.Equal("Направо", Named(window, "Choice1").GetComponentInChildren<TextMeshProUGUI>().text);
            // While choices are shown, NextPhrase leaves the question in place.
            controller.NextPhrase();
            Assert.Equal("Куда пойдём?", Line().text);

            // Picking a choice hides the buttons and lets the story go on to the line after the
            // choices.
            Click("Choice1");
            Engine.Run(1f);
            Assert.False(Named(window, "Choice0").activeSelf);
            controller.NextPhrase();
            Assert.Equal("Пошли.", Line().text);

            Engine.Run(1f);
            controller.NextPhrase();
            controller.EnterDialogMode(Asset("Ну что, куда теперь?\n* go_left\n* go_right\nИдём."));
            Engine.Run(0.2f);
            // At 0.2 s the new question is still typing when a choice is clicked.
            Assert.True(Line().maxVisibleCharacters < Line().text.Length);
            Click("Choice0");
            Engine.Run(1f);
            // The chosen option's text shows as a line in its raw, untranslated form, fully typed:
            // "go_left" has 7 characters.
            Assert.Equal("go_left", Line().text);
            Assert.Equal(7, Line().maxVisibleCharacters);
            controller.NextPhrase();
            Assert.Equal("Идём.", Line().text);
        }

        [Fact]
        public void Job24_TagsChangeTheSpeakerTypingSpritesAndPrefsAndAMalformedTagIsLogged()
        {
            DialogController controller = Scene();
            // The hall sprite is 200 by 100, so the background fitter's aspect ratio should come
            // out as 200 / 100 = 2.
            Sprite bob = SceneFile.BlankSprite(), hall = SceneFile.BlankSprite(200, 100);
            Addressables.Register("alice", SceneFile.BlankSprite());
            Addressables.Register("bob", bob);
            Addressables.Register("hall", hall);
            string target = null;
            MoveTargetTag.StringEvent moved = value => target = value;
            MoveTargetTag.OnTargetChanged += moved;
            // Menu music is started before the story so that the music and stopMusic tags have a
            // track to stop.
            Resolve<MusicController>(_app).PlayMainMenuMusic();

            // The cooldown value uses a comma decimal, "# bad tag" has no colon and should be
            // logged as malformed, and the window tag on the last line names no registered window.
            controller.EnterDialogMode(Asset("Привет.\n# speaker: Алиса\n# cooldown: 0,5\n# allSprites: alice, bob, hall\n" +
                "# sprite: bob, 1\n# background: hall\n# playerPrefs: met_alice,1\n# goto: door\n# sound: event:/sounds/door\n" +
                "# music: event:/music/music_gameplay_chase\n# stopMusic: x\n# bad tag\nПока.\n# window: nowhere"));
            Engine.Run(0.5f);
            // The event is static, so the handler is removed here to keep it from firing into
            // later tests.
            MoveTargetTag.OnTargetChanged -= moved;
            // && binds tighter than ||, so the filter keeps music entries that are not releases,
            // plus anything about the door. The expected order is: menu music started, door
            // one-shot, menu music stopped and chase track started by the music tag, then the
            // chase track stopped.
            Assert.Equal(new[] { "start event:/music/music_main_screen", "oneshot event:/sounds/door", "stop event:/music/music_main_screen",
                "start event:/music/music_gameplay_chase", "stop event:/music/music_gameplay_chase" },
                FMODUnity.RuntimeManager.Log.Where(entry => entry.Contains("event:/music") && !entry.StartsWith("release") || entry.Contains("door")));

            GameObject window = Object.FindAnyObjectByType<DialogWindow>().gameObject;
            Assert.Equal("Привет.", Line().text);
            Assert.Equal("Алиса", Named(window, "Name").GetComponent<TextMeshProUGUI>().text);
            Image right = Named(window, "Right").GetComponent<Image>();
            // "sprite: bob, 1" puts bob into slot 1, which is the Right picture, and makes it
            // fully opaque.
            Assert.Same(bob, right.sprite);
            Assert.Equal(1f, right.color.a);
            Assert.Same(hall, Named(window, "Background").GetComponent<Image>().sprite);
            Assert.Equal(2f, Named(window, "Background").GetComponent<AspectRatioFitter>().aspectRatio);
            Assert.Equal("1", PlayerPrefs.GetString("met_alice"));
            Assert.Equal("door", target);
            Assert.True(Logged("wrong tag format"));

            Tap("space");
            Engine.Run(0.6f);
            controller.NextPhrase();
            Engine.Run(1f);
            Assert.Equal("Пока.", Line().text);
            // With a 0.5 s cooldown, 1 s of typing shows only 1 or 2 of the 5 characters of
            // "Пока.".
            Assert.InRange(Line().maxVisibleCharacters, 1, 2);
            // The unknown window name leaves the default window's panel showing.
            Assert.True(Named(window, "Panel").activeSelf);
        }

        [Fact]
        public void Job24_JumpTagHopsASpeakerSpriteAndBringsItBack()
        {
            DialogController controller = Scene();
            // The default window sits under RootCanvas, so its Right slot is found from there.
            var slot = (RectTransform)Named(GameObject.Find("RootCanvas"), "Right").transform;
            Vector2 start = slot.anchoredPosition;

            controller.EnterDialogMode(Asset("Хоп!\n# jump: 1, 0.4, 40"));
            Engine.Run(0.25f);
            // The jump tag's first argument picks slot 1, Right. At 0.25 s the slot is more than
            // 300 units above its start, and by 0.65 s in all it is exactly back where it began.
            Assert.True(slot.anchoredPosition.y > start.y + 300f);
            Engine.Run(0.4f);
            Assert.Equal(start, slot.anchoredPosition);
        }

        [Fact]
        public void Job25_AWorldWindowIsRegisteredUnderItsTagAndFollowsItsAnchor()
        {
            GameObject camera = null, anchor = null;
            Engine.BuildScene(() =>
            {
                camera = new GameObject("Camera", typeof(Camera));
                camera.transform.position = new Vector3(0f, 0f, -10f);
            });
            // The world window gets the shared panel, plus a nameField text on its root rather
            // than inside the panel.
            GameObject prefab = Engine.Prefab("WorldWindow", root =>
            {
                WorldDialogWindow window = root.AddComponent<WorldDialogWindow>();
                WindowPanel(root, window);
                window.Set("nameField", root.UI("Name", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            }, typeof(RectTransform));
            anchor = new GameObject("Npc", typeof(CreateWorldDialogWindow));
            // The anchor is kept inactive until the scope has injected it, as in Job23.
            anchor.SetActive(false);
            CreateWorldDialogWindow creator = anchor.GetComponent<CreateWorldDialogWindow>();
            creator.dialogWindow = prefab;
            creator.windowTag = "npc";
            creator.worldOffset = new Vector3(0f, 1f, 0f);
            DialogController controller = Scene(anchor);
            anchor.SetActive(true);

            var window = GameObject.Find("RootCanvas").GetComponentInChildren<WorldDialogWindow>(true);
            Assert.Same(GameObject.Find("RootCanvas").transform, window.transform.parent);
            // The second line's window tag routes it to the world window registered under "npc",
            // which is where the test reads "Сюда." from.
            controller.EnterDialogMode(Asset("Эй.\n# speaker: Нпс\nСюда.\n# window: npc"));
            Engine.Run(0.5f);
            controller.NextPhrase();
            Engine.Run(0.5f);
            Assert.Equal("Сюда.", Named(window.gameObject, "Text").GetComponent<TextMeshProUGUI>().text);

            anchor.transform.position = new Vector3(2f, 0f, 0f);
            Engine.Step();
            Vector3 screen = Camera.main.WorldToScreenPoint(creator.CurrentPosition());
            // The expected anchored position is the anchor's screen point shifted by (-960, -540).
            // For example, a screen point at (1000, 600) gives (40, 60).
            Assert.Equal(new Vector2(screen.x - 960f, screen.y - 540f), ((RectTransform)window.transform).anchoredPosition);
        }

        [Fact]
        public void Job26_TheCreatorBuildsTheDefaultWindowUnderTheRootCanvasForTheController()
        {
            DialogController controller = Scene();
            var creator = Object.FindAnyObjectByType<DialogWindowCreator>();
            Assert.True(creator.IsInited);
            var window = GameObject.Find("RootCanvas").GetComponentInChildren<DialogWindow>(true);
            Assert.Same(GameObject.Find("RootCanvas").transform, window.transform.parent);
            // The creator parents the default window under RootCanvas but leaves it inactive until
            // something plays in it.
            Assert.False(window.gameObject.activeSelf);

            // An unknown window tag falls back to the default window, which starts playing and
            // shows its panel.
            controller.SetActiveWindow("unknown");

            Assert.True(window.IsPlaying());
            Assert.True(Named(window.gameObject, "Panel").activeSelf);
        }

        [Fact]
        public void Job27_LocalizedTextComesFromTheTableFetchedOnceOrIsTheKey()
        {
            Scene();
            DialogueAsset asset = Asset("");

            Task<string> text = asset.GetLocalizedTextAsync("go_left");
            // The first lookup waits for the table and only completes after one frame.
            Assert.False(text.IsCompleted);
            Engine.Step();
            Assert.Equal("Налево", text.Result);
            // With the table already fetched, a missing key completes at once, yields the key
            // itself and logs the miss.
            Task<string> missing = asset.GetLocalizedTextAsync("go_up");
            Assert.True(missing.IsCompleted);
            Assert.Equal("go_up", missing.Result);
            Assert.True(Logged("No key 'go_up'"));
        }

        [Fact]
        public void Job28_AMiniGameLoadsItsSceneLinksItsEntryPointAndReturnsAfterGameOver()
        {
            DialogController controller = Scene();
            var sceneService = Resolve<SceneService>(_app);
            // Cards builds an object with a MiniGameEntryPoint, which the test later ends the game
            // through. Village is empty and only serves as the return scene.
            Engine.RegisterScene("Cards", () => new GameObject("Entry", typeof(MiniGameEntryPoint)));
            Engine.RegisterScene("Village", () => { });
            var game = ScriptableObject.CreateInstance<SceneMiniGame>();
            game.gameScene = "Cards";
            game.sceneAfter = "Village";
            MiniGamesList list = ScriptableObject.CreateInstance<MiniGamesList>().Set("_games",
                new List<MiniGamesList.MiniGameListEntity> { new MiniGamesList.MiniGameListEntity { name = "cards", SceneMiniGame = game } });
            // CreateList is given the SceneService before any lookup. A name not in the list, such
            // as dice, gives null.
            list.CreateList(sceneService);
            Assert.Null(list.GetByName("dice"));
            IMiniGame found = list.GetByName("cards");
            int started = 0, over = 0;
            found.OnGameStart += () => started++;
            found.OnGameOver += () => over++;

            var tag = new StartMiniGameTag().Set("games", list);
            tag.Init(controller, null);
            // Two calls, the second with a leading space, and two StopDialog calls still start the
            // game exactly once.
            tag.Calling("cards");
            tag.Calling(" cards");
            controller.StopDialog();
            controller.StopDialog();
            Assert.Equal(1, started);
            // A scene load swaps in at the end of the next frame, so one Step is needed before
            // Cards is active.
            Engine.Step();
            Assert.Equal("Cards", Engine.ActiveScene);
            // GameOver raises OnGameOver once, and after one more frame the sceneAfter scene,
            // Village, is loaded.
            Object.FindAnyObjectByType<MiniGameEntryPoint>().GameOver();
            Assert.Equal(1, over);
            Engine.Step();
            Assert.Equal("Village", Engine.ActiveScene);
        }
    }
}
