using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Assets.Scripts.App.Scene;
using LorraVia.Assets.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The game's scenes and prefabs, built in code since no scene files are written: the App scene
    /// kept across loads, MainMenu, and the small gameplay scene that MainMenu loads. Art is blank.
    /// </summary>
    public static class GameScenes
    {
        public const string MainMenuScene = "MainMenu";
        public const string GameScene = "Integration";
        public const int PlayerLayer = 3;
        public const int GroundLayer = 6;
        public const int EnemyLayer = 7;

        public static GameSceneScope BuildApp()
        {
            GameSceneScope scope = null;
            Engine.BuildScene(() =>
            {
                var app = new GameObject("App");
                Object.DontDestroyOnLoad(app);
                GameObject canvas = app.UI("RootCanvas", typeof(Canvas), typeof(RootUI));
                canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
                scope = app.AddComponent<GameSceneScope>()
                    .Set("_musicController", app.Child("Music", typeof(MusicController)).GetComponent<MusicController>())
                    .Set("_coroutineRunner", app.Child("Coroutines", typeof(CoroutineRunner)).GetComponent<CoroutineRunner>())
                    .Set("_rootUI", canvas.GetComponent<RootUI>())
                    .Set("_audioSettingsSetuper", ScriptableObject.CreateInstance<AudioSettingsSetuper>())
                    .Set("_modifierBank", LoadModifierBank());
            });
            return scope;
        }

        public static void RegisterScenes()
        {
            Engine.RegisterScene(MainMenuScene, BuildMainMenu);
            Engine.RegisterScene(GameScene, BuildGame);
        }

        /// <summary>
        /// The three pools of the data that ships with the game.
        /// </summary>
        private static ModifierBank LoadModifierBank()
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "ModifierBank.json"));
            var pools = JsonSerializer.Deserialize<Dictionary<string, List<ModifierConfig.ModifierEntry>>>(json,
                new JsonSerializerOptions { IncludeFields = true });
            ModifierConfig Pool(string name)
            {
                var config = ScriptableObject.CreateInstance<ModifierConfig>();
                config.modifiers = pools[name];
                return config;
            }
            var bank = ScriptableObject.CreateInstance<ModifierBank>();
            bank.basicGood = Pool("basicGood");
            bank.basicBad = Pool("basicBad");
            bank.superGood = Pool("superGood");
            return bank;
        }

        private static void BuildMainMenu()
        {
            var creator = new GameObject("MainMenuCreator", typeof(MainMenuCreator));
            creator.GetComponent<MainMenuCreator>().Set("_mainMenu", MainMenuPrefab());
            new GameObject("MainMenuScope", typeof(MainMenuScope)).GetComponent<MainMenuScope>().autoInjectGameObjects.Add(creator);
        }

        private static GameObject MainMenuPrefab()
        {
            return Engine.Prefab("MainMenu", root =>
            {
                MainMenu menu = root.AddComponent<MainMenu>();
                GameObject defaults = root.UI("Default");
                defaults.Button("NewGame", menu.LoadNewGame);
                defaults.Button("Continue", menu.LoadGame);
                defaults.Button("Settings", menu.OpenSettins);
                menu.Set("DefualtObjects", defaults)
                    .Set("Settins", SettingsPanelObject(root, "SettingsPanel", menu.CloseSettins))
                    .Set("sceneName", GameScene);
            }, typeof(RectTransform));
        }

        /// <summary>
        /// The settings panel with its sliders, dropdowns, a Save and a Back button.
        /// </summary>
        private static GameObject SettingsPanelObject(GameObject parent, string name, UnityAction back)
        {
            GameObject panel = parent.UI(name, typeof(SettingsPanel));
            SettingsPanel settings = panel.GetComponent<SettingsPanel>();
            Slider Slider(string sliderName) => panel.UI(sliderName, typeof(Slider)).GetComponent<Slider>();
            TMP_Dropdown Dropdown(string dropdownName) => panel.UI(dropdownName, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
            TMP_Dropdown textSize = Dropdown("TextSize");
            textSize.AddOptions(new List<string> { "28", "38", "54", "78", "200" });
            settings.Set("_masterSlider", Slider("MasterVolume"))
                .Set("_effectsSlider", Slider("EffectsVolume"))
                .Set("_musicSlider", Slider("MusicVolume"))
                .Set("_textSpeedSlider", Slider("TextSpeed"))
                .Set("_resolutionDropdown", Dropdown("Resolution"))
                .Set("_textSizeDropdown", textSize);
            panel.Button("Save", settings.SaveSettings);
            panel.Button("Back", back);
            return panel;
        }

        private static void BuildGame()
        {
            GameObject knife = KnifePrefab();
            var camera = new GameObject("Camera", typeof(Camera), typeof(FollowCamera));
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.GetComponent<FollowCamera>().cam = camera.GetComponent<Camera>();
            var systems = new GameObject("Systems", typeof(ObjectCreater), typeof(StartController), typeof(BulletStorage));
            GameObject room = RoomObject(new Vector3(0f, 1f, 0f));
            systems.GetComponent<StartController>()
                .Set("_player", PlayerPrefab(knife).GetComponent<Player>())
                .Set("_darkPlayer", DarkPlayerPrefab(knife).GetComponent<DarkPlayer>())
                .Set("_curRoomObj", room);
            var pauseCreator = new GameObject("PauseMenuCreator", typeof(PauseMenuCreator));
            pauseCreator.GetComponent<PauseMenuCreator>().Set("_pausePanel", PauseMenuPrefab());
            GameplayScope scope = new GameObject("GameplayScope", typeof(GameplayScope)).GetComponent<GameplayScope>()
                .Set("_followCamera", camera.GetComponent<FollowCamera>())
                .Set("_objectCreater", systems.GetComponent<ObjectCreater>())
                .Set("_startController", systems.GetComponent<StartController>())
                .Set("_bulletStorage", systems.GetComponent<BulletStorage>());
            scope.autoInjectGameObjects.AddRange(new[] { camera, systems, room, pauseCreator });
        }

        /// <summary>
        /// A room standing on a floor, with its spawn points, a trigger around the player's spawn and
        /// the gameplay music among its activated objects. It spawns no shadow.
        /// </summary>
        public static GameObject RoomObject(Vector3 playerSpawn)
        {
            var room = new GameObject("Room", typeof(BaseRoom));
            GameObject spawn = room.Child("PlayerSpawn");
            spawn.transform.position = playerSpawn;
            GameObject darkSpawn = room.Child("DarkSpawn");
            darkSpawn.transform.position = playerSpawn + new Vector3(-4f, 0f, 0f);
            GameObject units = room.Child("Units", typeof(UnitSpawner));
            GameObject active = room.Child("Active");
            active.Child("GameplayMusic", typeof(GamePlayMusicSetuper));
            GameObject interact = room.Child("Interact");
            GameObject floor = room.Child("Floor", typeof(BoxCollider2D));
            floor.layer = GroundLayer;
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            floor.GetComponent<BoxCollider2D>().size = new Vector2(60f, 1f);
            GameObject trigger = room.Child("RoomTrigger", typeof(RoomTrigger));
            trigger.transform.position = playerSpawn;
            trigger.GetComponent<BoxCollider2D>().isTrigger = true;
            trigger.GetComponent<BoxCollider2D>().size = new Vector2(4f, 4f);
            trigger.GetComponent<RoomTrigger>().Set("_roomObj", room);
            room.GetComponent<BaseRoom>()
                .Set("_darkPlayerReady", false)
                .Set("_unitSpawner", units.GetComponent<UnitSpawner>())
                .Set("_playerSpawner", spawn.transform)
                .Set("_darkSpawner", darkSpawn.transform)
                .Set("activeObjects", active)
                .Set("interactObjects", interact);
            return room;
        }

        private static GameObject KnifePrefab()
        {
            return Engine.Prefab("Knife", knife =>
            {
                knife.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                BoxCollider2D box = knife.AddComponent<BoxCollider2D>();
                box.isTrigger = true;
                box.size = new Vector2(0.4f, 0.2f);
                knife.AddComponent<ThrowBullet>();
                knife.AddComponent<KnifeSounder>();
            });
        }

        /// <summary>
        /// The player with everything a player needs, knife included.
        /// </summary>
        private static GameObject PlayerPrefab(GameObject knife)
        {
            return Engine.Prefab("Player", player =>
            {
                player.layer = PlayerLayer;
                Body(player, RigidbodyType2D.Dynamic, false);
                player.AddComponent<Player>();
                Mover(player, knife);
                player.AddComponent<PlayerSounder>();
                player.AddComponent<PlayerDamageable>();
                player.AddComponent<SounderRouter>();
                player.AddComponent<InputController>();
            });
        }

        /// <summary>
        /// The shadow walks in at its spawn height and then replays the player's path, so its body
        /// takes no gravity; its box is a trigger, which touching the player sets off.
        /// </summary>
        private static GameObject DarkPlayerPrefab(GameObject knife)
        {
            return Engine.Prefab("DarkPlayer", dark =>
            {
                Body(dark, RigidbodyType2D.Kinematic, true);
                dark.AddComponent<DarkPlayer>();
                dark.AddComponent<InputController>();
                Mover(dark, knife);
                dark.AddComponent<DarkSounder>();
            });
        }

        /// <summary>
        /// The body falls at two and a half times the world's gravity, as a platformer's does.
        /// </summary>
        private static void Body(GameObject go, RigidbodyType2D bodyType, bool trigger)
        {
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            body.bodyType = bodyType;
            body.gravityScale = 2.5f;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.8f, 1.6f);
            box.isTrigger = trigger;
            go.AddComponent<SpriteRenderer>().sprite = SceneFile.BlankSprite();
            go.AddComponent<Animator>();
        }

        private static void Mover(GameObject go, GameObject knife)
        {
            go.AddComponent<GroundMover>();
            go.AddComponent<BaseDirection>();
            go.AddComponent<BaseJumper>()
                .Set("_targetLayers", (LayerMask)(1 << GroundLayer))
                .Set("_boxSize", new Vector2(0.7f, 0.04f))
                .Set("_offsize", new Vector2(0f, -0.81f));
            go.AddComponent<BaseDasher>();
            go.AddComponent<ShootAttacker>()
                .Set("_bulletPrefab", knife)
                .Set("infinityAmmo", false)
                .Set("_targetLayers", (LayerMask)((1 << GroundLayer) | (1 << EnemyLayer)));
            go.AddComponent<PlayerCustomAnimator>();
        }

        private static GameObject PauseMenuPrefab()
        {
            return Engine.Prefab("PauseMenu", root =>
            {
                PauseMenu menu = root.AddComponent<PauseMenu>();
                GameObject defaults = root.UI("PauseDefault");
                defaults.Button("Resume", menu.ClosePauseMenu);
                defaults.Button("PauseSettings", menu.OpenSettins);
                defaults.Button("ToMainMenu", menu.LoadMainMenu);
                menu.Set("DefualtObjects", defaults)
                    .Set("Settins", SettingsPanelObject(root, "PauseSettingsPanel", menu.CloseSettins));
            }, typeof(RectTransform));
        }
    }
}
