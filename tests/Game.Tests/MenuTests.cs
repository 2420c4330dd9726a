/*
 * Checks the menus at scene level: the main menu, its settings panel, the in-game pause menu, a
 * clickable scene screen, the author panel, and the UI controller's layered opening and closing
 * with time pausing. Tests click buttons by name and tap keys through the engine host, then read
 * back objects, PlayerPrefs, played audio events and the active scene. MainMenu() is the shared
 * start: it sets up the app, registers the scenes, loads the main menu and runs a tenth of a
 * second so the menu's objects exist.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.App.Scene;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MenuTests : World
    {
        private static GameSceneScope MainMenu()
        {
            GameSceneScope app = App();
            GameScenes.RegisterScenes();
            SceneManager.LoadScene(GameScenes.MainMenuScene);
            Engine.Run(0.1f);
            return app;
        }

        [Fact]
        public void Job16_MainMenuPlaysItsMusicOpensSettingsAndStartsANewGame()
        {
            MainMenu();
            // The menu is spawned from a prefab, hence the (Clone) suffix, and it must sit under
            // the root canvas.
            GameObject menu = GameObject.Find("MainMenu(Clone)");
            Assert.Same(GameObject.Find("RootCanvas").transform, menu.transform.parent);
            Assert.Equal(1, Played("start event:/music/music_main_screen"));

            Click("Settings");
            Assert.True(Named(menu, "SettingsPanel").activeSelf);
            Assert.False(Named(menu, "Default").activeSelf);
            Click("Back");
            Assert.False(Named(menu, "SettingsPanel").activeSelf);
            Assert.True(Named(menu, "Default").activeSelf);

            // One flag is set to 1 beforehand, so the reset to 0 done by NewGame shows in the
            // saved file.
            PlayerPrefs.SetInt("meet_elma3", 1);
            Click("NewGame");
            // PlayerPrefs are read straight from their backing file, where each entry is checked
            // as the name, a tab, i, a tab and the value 0.
            string saved = File.ReadAllText(PlayerPrefs.FilePath);
            foreach (string flag in new[] { "meet_Saladin1", "meet_Saladin2", "meet_caffa1", "meet_caffa2", "meet_elma1", "meet_elma2", "meet_elma3" })
            {
                Assert.Contains(flag + "\ti\t0", saved);
            }
            // The scene switch happens on a later frame, so the test runs a tenth of a second
            // before checking. The destroyed menu then compares equal to null through Unity's
            // object equality.
            Engine.Run(0.1f);
            Assert.Equal(GameScenes.GameScene, Engine.ActiveScene);
            Assert.True(menu == null);
        }

        [Fact]
        public void Job17_SettingsPanelShowsSavedSettingsAndAppliesAndSavesChanges()
        {
            // The saved values are written before the menu loads, so the panel must show them when
            // it opens.
            PlayerPrefs.SetFloat("MasterVolume", 0.3f);
            PlayerPrefs.SetInt("TextSizeIndex", 3);
            Settings settings = Resolve<Settings>(MainMenu());
            Click("Settings");
            GameObject panel = GameObject.Find("SettingsPanel");
            T Control<T>(string name) => Named(panel, name).GetComponent<T>();
            Assert.Equal(0.3f, Control<Slider>("MasterVolume").value);
            Assert.Equal(3, Control<TMP_Dropdown>("TextSize").value);
            int? fontSize = null;
            // The event passes a font size, not the index: index 2 must give 54.
            settings.TextSizeChanged += size => fontSize = size;

            Control<Slider>("MusicVolume").value = 0.5f;
            Control<Slider>("TextSpeed").value = 0.1f;
            Control<TMP_Dropdown>("TextSize").value = 2;
            var resolution = Control<TMP_Dropdown>("Resolution");
            // Two resolutions are offered, and the second one, 1920 x 1080, is selected at the
            // start.
            Assert.Equal(new[] { "1280 x 720", "1920 x 1080" }, resolution.options.Select(o => o.text));
            Assert.Equal(1, resolution.value);
            resolution.value = 0;

            // Changes apply as soon as a control's value changes, before Save: the music volume
            // reaches the FMOD music VCA, and the screen size follows the chosen resolution.
            Assert.Equal(0.5f, FMODUnity.RuntimeManager.Volumes["vca:/music"]);
            Assert.Equal(0.5f, settings.MusicVolume);
            Assert.Equal(0.1f, settings.TextSpeed);
            Assert.Equal(54, fontSize);
            Assert.Equal(1280, Screen.width);
            Assert.Equal(720, Screen.height);

            Click("Save");
            // Engine.Reset drops the running state, so a new Settings that loads music 0.5, text
            // size 2 and width 1280 proves that Save wrote them. Master volume was never touched
            // and keeps its preset 0.3.
            Engine.Reset();
            var next = new Settings();
            next.Load();
            Assert.Equal(0.5f, next.MusicVolume);
            Assert.Equal(0.3f, next.MasterVolume);
            Assert.Equal(2, next.TextSizeIndex);
            Assert.Equal(1280, next.ScreenWidth);
        }

        [Fact]
        public void Job18_EscapeTogglesThePauseMenuWhichPausesTheGame()
        {
            StartGame();
            var pause = Resolve<Pause>(Object.FindAnyObjectByType<GameSceneScope>());

            // Escape opens the pause menu under the root canvas and stops time by setting
            // timeScale to 0.
            Tap("escape");
            GameObject menu = GameObject.Find("PauseMenu(Clone)");
            Assert.Same(GameObject.Find("RootCanvas").transform, menu.transform.parent);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.IsPaused());
            Click("PauseSettings");
            Assert.True(GameObject.Find("PauseSettingsPanel") != null);
            Click("Back");
            Assert.True(GameObject.Find("PauseDefault") != null);

            // A second Escape hides the same menu object instead of destroying it, and it restores
            // timeScale to 1.
            Tap("escape");
            Assert.False(menu.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(pause.IsPaused());

            // Leaving a paused game for the main menu must still leave timeScale at 1 in the next
            // scene.
            Tap("escape");
            Click("ToMainMenu");
            Engine.Run(0.1f);
            Assert.Equal(GameScenes.MainMenuScene, Engine.ActiveScene);
            Assert.True(menu == null);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Job19_SceneScreenPlaysItsMusicAndAClickLoadsItsScene()
        {
            App();
            GameScenes.RegisterScenes();
            Engine.BuildScene(() =>
            {
                // The screen's scene name and music are set through Set, and the scope injects
                // both objects, so the first step plays the main-screen music.
                var music = new GameObject("Music", typeof(MeinMusicSetuper));
                var screen = new GameObject("Screen", typeof(SceneScreen));
                screen.GetComponent<SceneScreen>().Set("_nameScene", GameScenes.MainMenuScene).Set("_activeMusic", music);
                new GameObject("Scope", typeof(SceneScreenScope)).GetComponent<SceneScreenScope>().autoInjectGameObjects.AddRange(new[] { music, screen });
            });
            Engine.Step();
            Assert.Equal(1, Played("start event:/music/music_main_screen"));

            // One left click is enough for the screen's scene to load on the next step.
            InputSystem.Press("<Mouse>/leftButton");
            Engine.Step();

            Assert.Equal(GameScenes.MainMenuScene, Engine.ActiveScene);
        }

        [Fact]
        public void Job20_AuthorPanelIsMadeOnceAndShown()
        {
            GameObject spawn = null;
            AuthorPanel author = null;
            Engine.BuildScene(() =>
            {
                spawn = new GameObject("Spawn");
                author = new GameObject("Author", typeof(AuthorPanel)).GetComponent<AuthorPanel>();
                author.spawnPos = spawn;
                // The panel prefab starts inactive, so it only shows once Show activates it.
                author.panelPrefab = Engine.Prefab("Panel", panel => panel.SetActive(false));
            });

            author.Show();
            GameObject shown = spawn.transform.GetChild(0).gameObject;
            Assert.True(shown.activeSelf);
            // After the shown panel is hidden, a second Show makes it active again under the spawn
            // point and adds no second child.
            shown.SetActive(false);
            author.Show();

            Assert.Equal(1, spawn.transform.childCount);
            Assert.True(shown.activeSelf);
        }

        [Fact]
        public void Job21_UIControllerClosesTheTopLayerFirstAndPausesTime()
        {
            var ui = Resolve<UIController>(App());
            GameObject pauseMenu = null, inventory = null;
            Engine.BuildScene(() =>
            {
                pauseMenu = new GameObject("Pause");
                inventory = new GameObject("Inventory");
            });
            // Registering leaves both objects inactive until they are opened.
            ui.RegisterPauseMenu(pauseMenu);
            ui.RegisterInventory(inventory);
            Assert.False(pauseMenu.activeSelf || inventory.activeSelf);

            // Opening pause and then inventory stacks them. Escape closes the top one first, so
            // inventory closes before pause, and time resumes only when nothing is left open.
            ui.OpenPause();
            ui.OpenInventory();
            Assert.Equal(0f, Time.timeScale);
            ui.OnEscapePressed();
            Assert.False(ui.IsInventoryOpen);
            Assert.True(ui.IsPauseOpen);
            ui.OnEscapePressed();
            Assert.False(ui.IsPauseOpen);
            Assert.Equal(1f, Time.timeScale);
            // With nothing open, Escape opens the pause menu.
            ui.OnEscapePressed();
            Assert.True(ui.IsPauseOpen);

            // CloseAll closes every layer at once, here the reopened pause and the toggled
            // inventory, and sets timeScale back to 1.
            ui.ToggleInventory();
            ui.CloseAll();
            Assert.False(ui.IsPauseOpen || ui.IsInventoryOpen);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
