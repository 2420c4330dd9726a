/*
 * Checks the platformer in play: player spawning, running, jumping, dashing, delayed input, knife
 * throwing, enemies, bullets, deaths and restarts, rooms with their shadow and spawned units,
 * buttons and their targets, camera following and zones, end triggers, and animators with
 * sounders. Each test starts a game, presses keys or the mouse through the input host, and
 * advances the engine by single steps or by seconds. It then reads positions, velocities, animator
 * states, played audio events and logs. Helpers build what the scene lacks: a bullet prefab, melee
 * or ranged enemies, boxes with colliders, and a second room made through the gameplay scope.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PlatformerTests : World
    {
        /// <summary>
        /// Keyboard control paths for running right and left, pressed and released directly through
        /// the input host.
        /// </summary>
        private const string Right = "<Keyboard>/d";
        private const string Left = "<Keyboard>/a";

        [Fact]
        public void Job01_StartSpawnsTheInjectedPlayerAtTheRoomSpawnWithCameraAndMusic()
        {
            // The saved music volume must reach the music VCA once the game starts.
            PlayerPrefs.SetFloat("MusicVolume", 0.25f);

            Player player = StartGame();

            // The player appears at the room spawn, x 0 and y 0.8, and the main camera starts on x
            // 0 at z -10.
            Assert.Equal(0f, player.transform.position.x, 3);
            Assert.Equal(0.8f, player.transform.position.y, 2);
            Camera camera = Camera.main;
            Assert.Equal(0f, camera.transform.position.x, 3);
            Assert.Equal(-10f, camera.transform.position.z, 3);
            Assert.Equal(1, Played("start event:/music/music_gameplay"));
            Assert.Equal(0.25f, FMODUnity.RuntimeManager.Volumes["vca:/music"]);
            Assert.Equal(0, Errors());
        }

        [Fact]
        public void Job02_HeldKeysRunToMoveSpeedTurnAtOnceAndSlowOnRelease()
        {
            Player player = StartGame();
            var body = player.GetComponent<Rigidbody2D>();

            // Holding right for one second reaches the run speed of 5, after covering more than 3
            // units.
            InputSystem.Press(Right);
            Engine.Run(1f);
            Assert.Equal(5f, body.linearVelocity.x, 3);
            Assert.True(player.transform.position.x > 3f);

            InputSystem.Release(Right);
            InputSystem.Press(Left);
            // Two steps after switching to left, the velocity is already between -0.3 and 0, so
            // the old rightward speed is not carried into the new direction.
            Engine.Step();
            Engine.Step();
            Assert.InRange(body.linearVelocity.x, -0.3f, 0f);
            // A y component of magnitude 1 in the rotation quaternion means the player has turned
            // 180 degrees about the Y axis.
            Assert.Equal(1f, Mathf.Abs(player.transform.rotation.y), 3);

            Engine.Run(0.5f);
            InputSystem.Release(Left);
            float speed = body.linearVelocity.x;
            Engine.Step();
            Engine.Step();
            // After release the speed moves toward zero but is still negative two steps later, so
            // stopping is gradual. Half a second later it is exactly 0.
            Assert.True(body.linearVelocity.x > speed && body.linearVelocity.x < 0f);
            Engine.Run(0.5f);
            Assert.Equal(0f, body.linearVelocity.x);
        }

        [Fact]
        public void Job03_JumpOnlyFromTheGroundWithSoundsAndAnEarlyReleaseCut()
        {
            Player player = StartGame();
            var body = player.GetComponent<Rigidbody2D>();

            InputSystem.Press("<Keyboard>/space");
            // The jump-up sound plays on the press step, and one step later the upward speed is
            // over 9.
            Engine.Step();
            Assert.Equal(1, Played("oneshot event:/sounds/player/player_jump_up"));
            Engine.Step();
            float rising = body.linearVelocity.y;
            Assert.True(rising > 9f);
            InputSystem.Release("<Keyboard>/space");
            Engine.Step();
            // Releasing early cuts the rising speed to between 40 and 55 percent of what it was.
            Assert.InRange(body.linearVelocity.y, rising * 0.4f, rising * 0.55f);

            // A tap while still in the air starts no second jump: neither a jump-up nor a landing
            // sound is added.
            Tap("space");
            Assert.Equal(1, Played("oneshot event:/sounds/player/player_jump_up"));
            Assert.Equal(0, Played("oneshot event:/sounds/player/player_jump_down"));

            // After landing, the landing sound plays once and the player rests back at y 0.8.
            Engine.Run(1.5f);
            Assert.Equal(1, Played("oneshot event:/sounds/player/player_jump_down"));
            Assert.Equal(0.8f, player.transform.position.y, 2);
        }

        [Fact]
        public void Job04_DashMovesFastInTheFacingDirectionWithACooldown()
        {
            Player player = StartGame();

            // A dash plays its sound and puts the animator into the Dash state of Base Layer.
            Tap("leftShift");
            Assert.Equal(1, Played("oneshot event:/sounds/player/player_dash"));
            Assert.Equal("Base Layer.Dash", player.GetComponent<Animator>().CurrentState);
            Engine.Run(0.2f);
            float dashed = player.transform.position.x;
            Assert.True(dashed > 2f);

            // Half a second after the first dash the cooldown still blocks a second one: there is
            // no new sound, and the player stays where the first dash ended.
            Engine.Run(0.3f);
            Tap("leftShift");
            Engine.Run(0.2f);
            Assert.Equal(1, Played("oneshot event:/sounds/player/player_dash"));
            Assert.Equal(dashed, player.transform.position.x, 1);

            // One second after the first dash the cooldown is over, and a dash plays again.
            Engine.Run(0.5f);
            Tap("leftShift");
            Assert.Equal(2, Played("oneshot event:/sounds/player/player_dash"));
        }

        [Fact]
        public void Job05_InputIsPlayedTheWaitTimeLater()
        {
            Player player = StartGame();
            // Input is played back half a second late: at 0.4 s the player has not moved, and at
            // 0.7 s it has.
            player.GetComponent<InputController>().SetWaitTime(0.5f);

            InputSystem.Press(Right);
            Engine.Run(0.4f);
            Assert.Equal(0f, player.transform.position.x, 3);
            Engine.Run(0.3f);
            Assert.True(player.transform.position.x > 0.1f);
        }

        [Fact]
        public void Job06_KnifeFliesToTheMouseReturnsToTheThrowerAndReloads()
        {
            Player player = StartGame();
            var attacker = player.GetComponent<ShootAttacker>();
            var storage = Object.FindAnyObjectByType<BulletStorage>();
            ThrowAt(new Vector3(6f, 0.8f, 0f));
            // The throw empties the ammo at once, while the knife only appears under the bullet
            // storage later.
            Assert.Equal(0, attacker.GetAmmo());
            Assert.Empty(storage.GetBullets());
            Engine.Run(0.25f);
            ThrowBullet knife = storage.GetComponentInChildren<ThrowBullet>();
            Assert.NotNull(knife);
            Assert.True(knife.GetComponent<Rigidbody2D>().linearVelocity.x > 0f);

            // The knife keeps flying right past x 1.5. Within two more seconds it is destroyed,
            // the storage is empty and the one ammo is back.
            Engine.Run(0.3f);
            Assert.True(knife.transform.position.x > 1.5f);
            Engine.Run(2f);
            Assert.True(knife == null);
            Assert.Empty(storage.GetBullets());
            Assert.Equal(1, attacker.GetAmmo());
        }

        /// <summary>
        /// Aims at a world point by moving the mouse to its screen position, then holds the left
        /// button for one step and releases it.
        /// </summary>
        private static void ThrowAt(Vector3 world)
        {
            InputSystem.MoveMouse(Camera.main.WorldToScreenPoint(world));
            InputSystem.Press("<Mouse>/leftButton");
            Engine.Step();
            InputSystem.Release("<Mouse>/leftButton");
        }

        /// <summary>
        /// A kinematic body with a 0.3 by 0.3 trigger collider, so the bullet moves by script and
        /// reports overlaps instead of colliding.
        /// </summary>
        private static GameObject BulletPrefab() => Engine.Prefab("Bullet", bullet =>
        {
            bullet.AddComponent<BaseBullet>().GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            bullet.GetComponent<BoxCollider2D>().isTrigger = true;
            bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        });

        /// <summary>
        /// Builds an enemy prefab on the enemy layer. With no bullet it is a ground melee that
        /// patrols over patrol units. With a bullet it is a ranged shooter aimed only at the player
        /// layer, with an aggro distance of 6 in x and 0.5 in y.
        /// </summary>
        private static GameObject Enemy(string name, GameObject bullet = null, float patrol = 3f) => Engine.Prefab(name, enemy =>
        {
            enemy.layer = GameScenes.EnemyLayer;
            enemy.AddComponent<Rigidbody2D>();
            enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            enemy.AddComponent<Animator>();
            enemy.AddComponent<BaseDirection>();
            enemy.AddComponent<BaseDamageable>();
            if (bullet == null)
            {
                enemy.AddComponent<GroundMover>();
                enemy.AddComponent<MeleeController>().Set("_distanceX", patrol);
                enemy.AddComponent<MeleeMobAnimator>().Set("_minSpeed", 0.5f).Set("_maxSpeed", 3f).Set("_moveAnimCof", 0.2f);
                enemy.AddComponent<MeleeSounder>();
                return;
            }
            enemy.AddComponent<ShootAttacker>()
                .Set("_bulletPrefab", bullet)
                .Set("_targetLayers", (LayerMask)(1 << GameScenes.PlayerLayer));
            enemy.AddComponent<RangeController>().Set("_agrDistanceX", 6f).Set("_epsDistanceY", 0.5f);
            enemy.AddComponent<RangeMobAnimator>();
            enemy.AddComponent<RangeSounder>();
        });

        /// <summary>
        /// Creates the instance through the scene's ObjectCreater, at y 0.4 unless another height
        /// is given.
        /// </summary>
        private static GameObject Spawn(GameObject prefab, float x, float y = 0.4f)
            => Object.FindAnyObjectByType<ObjectCreater>().GameObjectCreate(prefab, new Vector2(x, y));

        /// <summary>
        /// Builds a box on the given layer. If a listed component already added a BoxCollider2D it
        /// is reused, otherwise one is added, and its trigger flag is set either way.
        /// </summary>
        private static GameObject Box(string name, Vector3 position, int layer, bool trigger, params System.Type[] components)
        {
            var box = new GameObject(name, components) { layer = layer };
            box.transform.position = position;
            var collider = box.GetComponent<BoxCollider2D>() ?? box.AddComponent<BoxCollider2D>();
            collider.isTrigger = trigger;
            return box;
        }

        [Fact]
        public void Job07_MeleePatrolsBetweenItsEndsAndRangeShootsLevelBulletsAtThePlayer()
        {
            StartGame();
            GameObject melee = Spawn(Enemy("Melee"), 3f);
            Spawn(Enemy("Range", BulletPrefab()), -4f);
            GameObject fromRight = Enemy("FromRight", null, 2f);
            fromRight.GetComponent<MeleeController>().Set("_startFromLeft", false);
            fromRight = Spawn(fromRight, 10f);
            var storage = Object.FindAnyObjectByType<BulletStorage>();

            // leftEnd starts high and rightEnd low, so the first readings replace them. rightEnd
            // is only updated once leftEnd has dropped under 10.1.
            float furthest = 0f, leftEnd = 99f, rightEnd = 0f;
            Vector2? shot = null;
            for (int frame = 0; frame < 150; frame++)
            {
                Engine.Step();
                furthest = Mathf.Max(furthest, melee.transform.position.x);
                leftEnd = System.Math.Min(leftEnd, fromRight.transform.position.x);
                rightEnd = leftEnd < 10.1f ? Mathf.Max(rightEnd, fromRight.transform.position.x) : rightEnd;
                BaseBullet bullet = storage.GetComponentInChildren<BaseBullet>();
                // Keeps the velocity of the first bullet seen and ignores any later ones.
                shot = shot ?? bullet?.GetComponent<Rigidbody2D>().linearVelocity;
            }

            // The melee that starts at 3 with a patrol of 3 turns around near x 6, and by the end
            // it is at least half a unit back toward its start.
            Assert.InRange(furthest, 6f, 6.3f);
            Assert.InRange(melee.transform.position.x, 3f, furthest - 0.5f);
            // The melee started from the right at 10 with a patrol of 2 never goes below 9.7,
            // reaches 12 to 12.3 on the right, and ends at least half a unit short of that far
            // point.
            Assert.InRange(leftEnd, 9.7f, 10f);
            Assert.InRange(rightEnd, 12f, 12.3f);
            Assert.InRange(fromRight.transform.position.x, 10f, rightEnd - 0.5f);
            // The ranged enemy at -4 fires level toward the player at 0, with a velocity of (5,
            // 0).
            Assert.Equal(new Vector2(5f, 0f), shot);
            Assert.True(Played("oneshot event:/sounds/player_sh/shadow_shot") >= 1);
        }

        [Fact]
        public void BaseBullet_HitsOnlyItsTargetLayersNeverItsShooterAndExpires()
        {
            StartGame();
            GameObject shooter = null, passed = null, target = null;
            Engine.BuildScene(() =>
            {
                // Three boxes stand at y 5, away from the floor: the shooter and the target on the
                // enemy layer, and a ground-layer box between them.
                shooter = Box("Shooter", new Vector3(0f, 5f, 0f), GameScenes.EnemyLayer, false, typeof(Animator), typeof(FogDamageable));
                passed = Box("Passed", new Vector3(1.5f, 5f, 0f), GameScenes.GroundLayer, false, typeof(Animator), typeof(FogDamageable));
                target = Box("Target", new Vector3(3f, 5f, 0f), GameScenes.EnemyLayer, false, typeof(Animator), typeof(FogDamageable));
            });
            GameObject prefab = BulletPrefab();
            var bullet = Object.Instantiate(prefab, new Vector3(0f, 5f, 0f), Quaternion.identity).GetComponent<BaseBullet>();
            // The bullet flies from x 0 toward x 3 at speed 5, counting only enemy-layer hits.
            // After 0.4 s it has gone about 2 units, past the ground-layer box at 1.5 but short of
            // the target.
            bullet.Init(new BulletData { Attacker = shooter, TargetLayers = 1 << GameScenes.EnemyLayer, TargetPosition = new Vector2(3f, 5f), Speed = 5f, Damage = 1 });
            var stray = Object.Instantiate(prefab, new Vector3(0f, 9f, 0f), Quaternion.identity).GetComponent<BaseBullet>();
            // A second bullet with a 0.5 s lifetime flies upward at nothing, and it must be gone
            // by 0.8 s.
            stray.Set("_lifeTime", 0.5f).Init(new BulletData { Attacker = shooter, TargetLayers = 1 << GameScenes.EnemyLayer, TargetPosition = new Vector2(0f, 20f), Speed = 5f });

            Engine.Run(0.4f);
            // A null state means the animator was never set, so neither the shooter nor the
            // ground-layer box was hit.
            Assert.Null(shooter.GetComponent<Animator>().CurrentState);
            Assert.Null(passed.GetComponent<Animator>().CurrentState);
            Assert.True(bullet != null);
            Engine.Run(0.4f);
            // By 0.8 s the target is in its Dead state and the bullet that hit it is destroyed.
            Assert.Equal("Base Layer.Dead", target.GetComponent<Animator>().CurrentState);
            Assert.True(bullet == null);
            Assert.True(stray == null);
        }

        [Fact]
        public void Job08_AKilledEnemyDiesWithSoundAnimationAndItsLinkedObjects()
        {
            Player player = StartGame();
            GameObject fog = null;
            Engine.BuildScene(() => fog = new GameObject("Fog", typeof(Animator), typeof(FogDamageable)));
            GameObject melee = Spawn(Enemy("Melee", null, 0.5f), 1.5f);
            GameObject linked = Spawn(Enemy("Linked"), 12f);
            // The melee is linked to the fog and to the second enemy, and the second enemy links
            // back to the melee, so the links form a loop.
            melee.GetComponent<BaseDamageable>().Set("_damageablesGameObjects", new System.Collections.Generic.List<GameObject> { fog, linked });
            linked.GetComponent<BaseDamageable>().Set("_damageablesGameObjects", new System.Collections.Generic.List<GameObject> { melee });
            ThrowAt(new Vector3(6f, 0.8f, 0f));
            Engine.Run(0.5f);

            // Killing the melee with the knife also kills what it is linked to: there is one fall
            // sound for each of the two enemies, and both enemies and the fog reach Dead.
            Assert.Equal(2, Played("oneshot event:/sounds/player_sh/monster_fall_in_earth"));
            Assert.Equal("Base Layer.Dead", linked.GetComponent<Animator>().CurrentState);
            Assert.Equal("Base Layer.Dead", melee.GetComponent<Animator>().CurrentState);
            // A dead enemy disables its controller and collider, turns its body static, and is
            // destroyed within a further 0.3 s.
            Assert.False(melee.GetComponent<MeleeController>().enabled);
            Assert.False(melee.GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(RigidbodyType2D.Static, melee.GetComponent<Rigidbody2D>().bodyType);
            Assert.Equal("Base Layer.Dead", fog.GetComponent<Animator>().CurrentState);
            Engine.Run(0.3f);
            Assert.True(melee == null);
        }

        [Fact]
        public void Job09_ThornsKillThePlayerWhoRestartsAtTheSpawnWithTheKnifeBack()
        {
            Player player = StartGame();
            var body = player.GetComponent<Rigidbody2D>();
            // The knife is thrown to the left first, so the respawn can be seen handing it back.
            ThrowAt(new Vector3(-6f, 0.8f, 0f));
            Engine.Run(0.3f);
            Assert.Equal(0, player.GetComponent<ShootAttacker>().GetAmmo());
            GameObject thorns = null;
            // A trigger box with Thorns sits 1.5 units right of the spawn, on the player's running
            // path.
            Engine.BuildScene(() => thorns = Box("Thorns", new Vector3(1.5f, 0.8f, 0f), 0, true, typeof(Thorns)));
            InputSystem.Press(Right);

            Engine.Run(0.5f);
            // Death freezes the body as Static, disables input and plays the death sound once.
            Assert.Equal(RigidbodyType2D.Static, body.bodyType);
            Assert.False(player.GetComponent<InputController>().enabled);
            Assert.Equal(1, Played("oneshot event:/sounds/player_dead"));
            // The thorns are moved away so the respawned player does not touch them again.
            thorns.transform.position = new Vector3(9f, 0.8f, 0f);
            InputSystem.Release(Right);

            Engine.Run(0.3f);
            // After respawn the player is back at the spawn, dynamic and with input on, the knife
            // is gone from the scene and the ammo is 1. Half a second later the player has not
            // drifted from x 0.
            Assert.Equal(0f, player.transform.position.x, 3);
            Assert.InRange(player.transform.position.y, 0.79f, 1f);
            Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
            Assert.True(player.GetComponent<InputController>().enabled);
            Assert.Equal(1, player.GetComponent<ShootAttacker>().GetAmmo());
            Assert.Null(Object.FindAnyObjectByType<ThrowBullet>());
            Engine.Run(0.5f);
            Assert.Equal(0f, player.transform.position.x, 3);
        }

        /// <summary>
        /// A second room east of the first, whose trigger, spawn points and activated objects are
        /// its own.
        /// </summary>
        private static GameObject SecondRoom(float x, bool shadow, System.Action<GameObject> fill = null)
        {
            // The room is made at (x, 1) from the scene's room object, and its shadow flag is set
            // before fill adds the test's own children.
            return Add(Object.FindAnyObjectByType<GameplayScope>(), () =>
            {
                GameObject room = GameScenes.RoomObject(new Vector3(x, 1f, 0f));
                room.GetComponent<BaseRoom>().Set("_darkPlayerReady", shadow);
                fill?.Invoke(room);
                return room;
            });
        }

        private class Unit : MonoBehaviour
        {
            /// <summary>
            /// Counts Awake calls over all instances, and the test resets it before a restart to
            /// count the units made again.
            /// </summary>
            public static int Made;
            private void Awake() => Made++;
        }

        [Fact]
        public void Job10_EnteringARoomMakesItCurrentSpawnsItsShadowAndUnitsAndActivatesItsObjects()
        {
            Player player = StartGame();
            // A prefab named Slime that carries Unit, so each spawned copy raises the count.
            GameObject unit = Engine.Prefab("Slime", null, typeof(Unit));
            TextActivatable text = null;
            GameObject room = SecondRoom(20f, true, r =>
            {
                // A spawn point under the room's Units child that holds the Slime prefab at x 23.
                GameObject point = Named(r, "Units").Child("Point", typeof(GameObjectSpawnPoint));
                point.GetComponent<GameObjectSpawnPoint>().CurObject = unit;
                point.transform.position = new Vector3(23f, 1f, 0f);
                GameObject label = Named(r, "Active").Child("Label", typeof(TMPro.TextMeshProUGUI), typeof(TextActivatable));
                text = label.GetComponent<TextActivatable>().Set("_textMeshPro", label.GetComponent<TMPro.TextMeshProUGUI>()).Set("_text", "Комната");
            });
            // Before the player enters the room, the activatable text stays disabled.
            Engine.Step();
            Assert.False(text.GetComponent<TMPro.TextMeshProUGUI>().enabled);

            // Two steps after teleporting into the room, the shadow stands at x 16, four units
            // west of the room at 20. The Slime is at its point, the text shows, and the room's
            // trigger has switched itself off.
            player.Teleport(new Vector2(20f, 1f));
            Engine.Step();
            Engine.Step();

            Assert.Equal(new Vector3(16f, 1f, 0f), Object.FindAnyObjectByType<DarkPlayer>().transform.position);
            Assert.Equal(new Vector3(23f, 1f, 0f), GameObject.Find("Slime(Clone)").transform.position);
            Assert.True(text.GetComponent<TMPro.TextMeshProUGUI>().enabled);
            Assert.Equal("Комната", text.GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.False(Named(room, "RoomTrigger").activeSelf);
            Unit.Made = 0;

            // A restart puts the player at the current room's spawn, x 20, and spawns the unit
            // again exactly once.
            Object.FindAnyObjectByType<StartController>().Restart();
            Engine.Step();
            Assert.Equal(20f, player.transform.position.x, 3);
            Assert.Equal(1, Unit.Made);
        }

        [Fact]
        public void Job11_TheShadowWalksInThenReplaysThePlayersPathAndKillsOnTouch()
        {
            Player player = StartGame();
            // Activates the start room with its shadow, which first walks in to its target and
            // logs reaching it.
            Object.FindAnyObjectByType<StartController>().ActivateRoom(true);
            var shadow = Object.FindAnyObjectByType<DarkPlayer>();
            Engine.Step();
            // Walking right for 0.6 s records a path that the shadow replays afterwards.
            InputSystem.Press(Right);
            Engine.Run(0.6f);
            InputSystem.Release(Right);

            Engine.Run(0.6f);
            Assert.True(Logged("DarkPlayer достиг цели по X!"));

            float furthest = shadow.transform.position.x;
            // Tracks how far right the shadow gets for at most 180 frames, and the loop stops once
            // the shadow is destroyed.
            for (int frame = 0; frame < 180 && shadow != null; frame++)
            {
                Engine.Step();
                if (shadow != null) furthest = Mathf.Max(furthest, shadow.transform.position.x);
            }
            // The shadow followed the path past x 1.5 and was destroyed on touching the player.
            // The death sound played once, and the player is back near x 0.
            Assert.True(furthest > 1.5f);
            Assert.True(shadow == null);
            Assert.Equal(1, Played("oneshot event:/sounds/player_dead"));
            Assert.Equal(0f, player.transform.position.x, 1);
        }

        [Fact]
        public void Job12_AKnifeOnAButtonDrivesItsTargetsAndARoomRestartResetsThem()
        {
            Player player = StartGame();
            // Two separate blank sprites, so the invert door's sprite can be told apart by
            // reference.
            Sprite closed = SceneFile.BlankSprite(), open = SceneFile.BlankSprite();
            GameObject door = null, invert = null, mirror = null, bubble = null, pressed = null;
            TMPro.TextMeshProUGUI text = null;
            SecondRoom(20f, false, room =>
            {
                GameObject targets = room.Child("Targets");
                // The targets sit at y 30, away from the floor and from the knife's path.
                targets.transform.position = new Vector3(0f, 30f, 0f);
                door = targets.Child("Door", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(DoorActivatable));
                invert = targets.Child("InvertDoor", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(DoorInvertAcrivatable));
                invert.GetComponent<DoorInvertAcrivatable>().Set("_openSprite", open).Set("_closeSprire", closed);
                mirror = targets.Child("Mirror", typeof(Animator), typeof(MirrorActivatable));
                GameObject label = targets.Child("Label", typeof(TMPro.TextMeshProUGUI), typeof(TextActivatable));
                text = label.GetComponent<TMPro.TextMeshProUGUI>();
                label.GetComponent<TextActivatable>().Set("_textMeshPro", text).Set("_text", "Открыто");
                // A world-space canvas holds the speech bubble, whose line is filled from the
                // StringsList.
                GameObject canvas = targets.Child("WorldCanvas", typeof(Canvas));
                canvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
                bubble = canvas.Child("Bubble", typeof(PlayerTextUI));
                GameObject line = bubble.Child("Line", typeof(TMPro.TextMeshProUGUI));
                bubble.GetComponent<PlayerTextUI>().Set("_textMeshPro", line.GetComponent<TMPro.TextMeshProUGUI>());
                GameObject says = targets.Child("Says", typeof(StringsList), typeof(PlayerTextActivatable));
                says.GetComponent<StringsList>().Set("_strings", new System.Collections.Generic.List<string> { "Ага!" });
                says.GetComponent<PlayerTextActivatable>().Set("_playerTextUi", bubble.GetComponent<PlayerTextUI>()).Set("_stringsList", says.GetComponent<StringsList>());
                GameObject music = targets.Child("Music", typeof(DarkMusicSetuper));
                // A ground-layer button at (22, 1.2) drives all six targets when the knife hits
                // it.
                GameObject button = Named(room, "Interact").Child("Button", typeof(SpriteRenderer), typeof(ButtonIntecract));
                button.layer = GameScenes.GroundLayer;
                button.transform.position = new Vector3(22f, 1.2f, 0f);
                button.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
                button.GetComponent<ButtonIntecract>().Set("_activatableObject",
                    new System.Collections.Generic.List<GameObject> { door, invert, mirror, label, says, music });
                // A second button at x 18 starts already pressed and drives nothing.
                pressed = Named(room, "Interact").Child("Pressed", typeof(SpriteRenderer), typeof(ButtonIntecract));
                pressed.layer = GameScenes.GroundLayer;
                pressed.transform.position = new Vector3(18f, 1.2f, 0f);
                pressed.GetComponent<ButtonIntecract>().Set("_activatableObject", new System.Collections.Generic.List<GameObject>()).Set("_isPressed", true);
            });
            player.Teleport(new Vector2(20f, 1f));
            Engine.Run(0.5f);
            // Entering the room leaves every target in its starting state.
            Assert.Equal("Base Layer.Idle", door.GetComponent<Animator>().CurrentState);
            Assert.False(invert.GetComponent<BoxCollider2D>().enabled);
            Assert.False(text.enabled);
            Assert.False(bubble.activeSelf);

            ThrowAt(new Vector3(22f, 1.2f, 0f));
            Engine.Run(0.5f);

            // After the hit there are two click sounds, and the door opens with its sound and
            // loses its collider. The invert door gains its collider and the closed sprite, the
            // mirror breaks with its sound, the text and bubble show, and the chase music starts.
            Assert.Equal(2, Played("oneshot event:/ui/ui_click"));
            Assert.Equal("Base Layer.Open", door.GetComponent<Animator>().CurrentState);
            Assert.False(door.GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(1, Played("oneshot event:/sounds/door"));
            Assert.True(invert.GetComponent<BoxCollider2D>().enabled);
            Assert.Same(closed, invert.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal("Base Layer.Broke", mirror.GetComponent<Animator>().CurrentState);
            Assert.Equal(1, Played("oneshot event:/sounds/mirror"));
            Assert.True(text.enabled);
            Assert.Equal("Открыто", text.text);
            Assert.True(bubble.activeSelf);
            Assert.Equal("Ага!", bubble.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            // The bubble sits exactly 2 units above the player, and it hides again within two
            // seconds.
            Assert.True(player.transform.position + new Vector3(0f, 2f, 0f) == bubble.transform.position);
            Assert.Equal(1, Played("start event:/music/music_gameplay_chase"));
            Engine.Run(2f);
            Assert.False(bubble.activeSelf);

            // Restart returns the targets to their starting states and re-enables the pre-pressed
            // button's collider, which a knife hit then disables again.
            Object.FindAnyObjectByType<StartController>().Restart();
            Assert.Equal("Base Layer.Idle", door.GetComponent<Animator>().CurrentState);
            Assert.True(door.GetComponent<BoxCollider2D>().enabled);
            Assert.False(invert.GetComponent<BoxCollider2D>().enabled);
            Assert.False(text.enabled);
            Assert.True(pressed.GetComponent<BoxCollider2D>().enabled);
            ThrowAt(new Vector3(18f, 1.2f, 0f));
            Engine.Run(1f);
            Assert.False(pressed.GetComponent<BoxCollider2D>().enabled);
        }

        [Fact]
        public void Job13_TheCameraFollowsPastItsDeadZoneAndClampsToTheZoneGivenByAZoneTrigger()
        {
            Player player = StartGame();
            Transform camera = Camera.main.transform;

            // Moving 2 units right stays inside the camera's dead zone, so the camera remains at x
            // 0.
            player.transform.position = new Vector3(2f, 0.8f, 0f);
            Engine.Run(0.5f);
            Assert.Equal(0f, camera.position.x, 3);
            InputSystem.Press(Right);
            Engine.Run(1.5f);
            InputSystem.Release(Right);
            Engine.Run(1f);
            float target = player.transform.position.x;
            // After running right and stopping, the camera ends between 2 and 4.5 units behind the
            // player.
            Assert.InRange(camera.position.x, target - 4.5f, target - 2f);

            // A teleport brings the camera along at once, back to x 0.
            player.Teleport(new Vector2(0f, 1f));
            Assert.Equal(0f, camera.position.x, 3);

            Engine.BuildScene(() =>
            {
                // A trigger zone at (0, 5), scaled 20 by 12 and given a sprite. Entering it clamps
                // the camera to the zone.
                GameObject zone = Box("Zone", new Vector3(0f, 5f, 0f), 0, true, typeof(SpriteRenderer), typeof(ZoneTrigger));
                zone.transform.localScale = new Vector3(20f, 12f, 1f);
                zone.GetComponent<SpriteRenderer>().sprite = SceneFile.BlankSprite();
            });
            InputSystem.Press(Right);
            Engine.Run(2f);
            InputSystem.Release(Right);
            Engine.Run(1f);
            Assert.True(player.transform.position.x > 5f);
            // The expected x, 10 − 5·aspect, is the zone's right edge at 10 (half of the 20 scale)
            // minus a view half-height of 5 times the aspect. The expected y of 4 is the zone's
            // bottom edge at −1 (5 minus half of 12) plus 5.
            Assert.Equal(10f - 5f * Camera.main.aspect, camera.position.x, 2);
            Assert.Equal(4f, camera.position.y, 2);
        }

        [Fact]
        public void Job14_AnEndTriggerLoadsItsSceneWhenThePlayerEnters()
        {
            StartGame();
            Add(Object.FindAnyObjectByType<GameplayScope>(), () =>
            {
                // The end trigger is placed at the player's spawn, so the player is inside it at
                // once.
                GameObject end = Box("End", new Vector3(0f, 1f, 0f), 0, true, typeof(EndTrigger));
                end.GetComponent<EndTrigger>().Set("_sceneName", GameScenes.MainMenuScene);
                return end;
            });

            Engine.Run(0.1f);

            // After 0.1 s the main menu scene is active and no Player is left.
            Assert.Equal(GameScenes.MainMenuScene, Engine.ActiveScene);
            Assert.Null(Object.FindAnyObjectByType<Player>());
        }

        [Fact]
        public void Job15_AnimatorsPickTheirStatesAndSoundersPlayTheirEvents()
        {
            Player player = StartGame();
            var animator = player.GetComponent<Animator>();
            // A fresh player idles, and half a second of moving switches it to Move.
            Assert.Equal("Base Layer.Idle", animator.CurrentState);

            InputSystem.Press(Right);
            Engine.Run(0.5f);
            Assert.Equal("Base Layer.Move", animator.CurrentState);
            InputSystem.Release(Right);
            ThrowAt(new Vector3(-6f, 0.8f, 0f));
            Engine.Step();
            // One step after the throw the Attack state plays, with the animator speed set to 5.
            Assert.Equal("Base Layer.Attack", animator.CurrentState);
            Assert.Equal(5f, animator.speed, 3);
            Engine.Run(0.5f);
            // Half a second later the player is in IdleN, and a jump switches it to JumpN.
            Assert.Equal("Base Layer.IdleN", animator.CurrentState);
            Tap("space");
            Assert.Equal("Base Layer.JumpN", animator.CurrentState);
            // Calling the router's Step plays the concrete footstep event once.
            player.GetComponent<SounderRouter>().Step();
            Assert.Equal(1, Played("oneshot event:/sounds/player/player_footstep_concrete"));

            Engine.Run(1.5f);
            // After landing, a ranged enemy spawned one unit to the player's left attacks within
            // 0.1 s and is back to Idle 0.2 s later.
            GameObject range = Spawn(Enemy("Range", BulletPrefab()), -1f);
            Engine.Run(0.1f);
            Assert.Equal("Base Layer.Attack", range.GetComponent<Animator>().CurrentState);
            Engine.Run(0.2f);
            Assert.Equal("Base Layer.Idle", range.GetComponent<Animator>().CurrentState);
            GameObject melee = Spawn(Enemy("Melee"), 3f);
            Engine.Run(0.5f);
            // A patrolling melee plays Move, with its animator speed inside the configured range
            // of 0.5 to 3.
            Assert.Equal("Base Layer.Move", melee.GetComponent<Animator>().CurrentState);
            Assert.InRange(melee.GetComponent<Animator>().speed, 0.5f, 3f);
        }
    }
}
