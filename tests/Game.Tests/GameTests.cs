/*
 * End-to-end tests that play levels through EngineTest's Level and Play helpers, sending host
 * commands such as "axis", "press", "click" and "wait", and then check the scene by object name:
 * popups, texts, image fill amounts, health, AI states and played sounds. The helpers at the top
 * read the submarine's transform, the %MONEY% variable, how often an AudioSource played a clip,
 * and an Image's fill. Some tests call game methods directly (ChangeHealth,
 * EnemyEnteredDetectionSphere, WreckShip, DelayedWin) to reach a state without steering there.
 * PlayerPrefs are set before Level so the loaded level reads them.
 */
using System.Collections.Generic;
using System.Linq;
using BraroLia;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GameTests : EngineTest
    {
        /// <summary>
        /// Looked up again on each use, so after a restart or reload it gives the submarine of the
        /// current scene.
        /// </summary>
        static Transform Sub => GameObject.Find("Submarine").transform;

        static int Money => LANRIDORVariables.Instance.GetInt("%MONEY%");

        /// <summary>
        /// Counts the entries in the source's played list whose clip has this name; two plays of
        /// "warning" give 2.
        /// </summary>
        static int Count(AudioSource source, string clip) => source.played.Count(c => c.name == clip);

        /// <summary>
        /// Goes through Get, so the test fails if the image's object is not active.
        /// </summary>
        static float Fill(string name) => Get<Image>(name).fillAmount;

        [Fact]
        public void SinkingBothTargetsWinsTheirReward()
        {
            Level(1);
            // Drives forward for 2 s, coasts for 1.2 s, then fires twice with the same 3.1 s gap
            // that the tube test waits between volleys.
            Play("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 1.2", "click Fire", "wait 3.1", "click Fire", "wait 3");
            // The win is expected some seconds after the last hit: not yet 3 s after the second
            // shot, but shown 3 s later.
            Assert.False(Shown("PopupWin"));
            Play("wait 3");
            Assert.True(Shown("PopupWin"));
            Assert.Equal("2040", TextOf("WinMoney"));
            // A timeScale of 0 means the win popup pauses the game.
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void ReachingTheFinishUnseenWins()
        {
            Level(3);
            // Diving for 3 s before driving forward keeps the sub unseen;
            // SeenInTheStealthMissionLoses runs the same thrust without the dive and loses.
            Play("press Down", "wait 3", "release Down", "axis Vertical 1", "wait 11");
            Assert.False(Shown("PopupWin"));
            Play("wait 3");
            Assert.True(Shown("PopupWin"));
            Assert.False(Shown("PopupLose"));
        }

        [Fact]
        public void SeenInTheStealthMissionLoses()
        {
            Level(3);
            // Without diving, the sub is expected to be detected within 9 s, which pauses the game
            // and plays the loss sound exactly once.
            Play("axis Vertical 1", "wait 9");
            Assert.True(Shown("DetectedWarning"));
            Assert.True(Shown("PopupLose"));
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(1, Count(SoundMng.Instance.audioSource, "loss"));
        }

        [Fact]
        public void PauseRestartNextLevelAndMainMenu()
        {
            Level(2);
            Play("axis Vertical 1", "wait 4", "click Pause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Shown("PopupPause"));
            // While paused, a further second of waiting must leave the sub's z unchanged.
            float z = Sub.position.z;
            Play("wait 1");
            Assert.Equal(z, Sub.position.z);
            Play("click Resume", "wait 0.5");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Shown("PopupPause"));
            Assert.True(Sub.position.z > z);
            // Restart is expected to undo both pauses, time and audio, and to put the sub back
            // near its start (z below 1).
            Play("click Pause", "click PauseRestart");
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);
            Assert.False(Shown("PopupPause"));
            Assert.True(Sub.position.z < 1);
            // The Vertical axis stays at 1 across the restart, so the sub keeps driving for these
            // 10 s; NextLevel must then be on screen or Play's assert fails.
            Play("wait 10", "click NextLevel", "axis Vertical 0");
            Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
            Assert.True(Shown("Mission3"));
            Assert.Equal(1, Time.timeScale);
            // The main menu button is expected to open the Menu scene with the shop shown rather
            // than the main menu.
            Play("click Pause", "click PauseMainMenu");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(AudioListener.pause);
            Assert.True(Shown("Shop"));
            Assert.False(Shown("MainMenu"));
        }

        [Fact]
        public void ThrustMovesTheSubUpToItsSkilledTopSpeed()
        {
            // Both skill levels are stored under the Sub1_ prefix before Level, so the loaded
            // submarine uses them.
            PlayerPrefs.SetInt("Sub1_SKILL_SPEED_LEVEL", 10);
            PlayerPrefs.SetInt("Sub1_SKILL_ACCELERATION_LEVEL", 10);
            Level(1);
            Play("axis Vertical 1", "wait 8");
            float speed = Get<Rigidbody>("Submarine").velocity.magnitude;
            Assert.True(Sub.position.z > 20);
            // The skills' cap, 12 (8 before the upgrade), decides the top speed, not the water's drag.
            Assert.True(speed > 11.9f, "top speed 12 after the upgrade, now " + speed);
            // SpeedBar reads speed over the cap of 12 to two decimals; at 11.95 it would show
            // about 1.00.
            Assert.Equal(speed / 12, Fill("SpeedBar"), 2);
            Assert.False(Shown("RearLamp"));
            // Reversing is expected to light the rear lamp within 0.1 s.
            Play("axis Vertical -1", "wait 0.1");
            Assert.True(Shown("RearLamp"));
        }

        [Fact]
        public void TorpedoFliesAndSinksTheShipItHits()
        {
            Level(1);
            Play("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 1.2", "click Fire");
            // One shot leaves 9 of the 10 rounds.
            Assert.Equal("9/10", TextOf("Ammo"));
            Assert.Equal(1, Count(Sounds.Instance.audioSource, "torpedo launch"));
            Transform torpedo = GameObject.Find("Torpedo(Clone)").transform;
            float z = torpedo.position.z;
            Play("wait 0.5");
            // More than 3 units in 0.5 s means faster than 6 units per second.
            Assert.True(torpedo.position.z > z + 3);
            Play("wait 1.6");
            // A destroyed Unity object converts to false, so the torpedo is expected to be gone
            // after the hit.
            Assert.False(torpedo);
            // Only the Escort is hit: its health drops below 0 while the Cruiser keeps 20.
            Assert.True(Get<Health>("Escort").health < 0);
            Assert.Equal(20, Get<Health>("Cruiser").health);
        }

        [Fact]
        public void HullBarsDropOnAHitAndRefillToTheBarsCap()
        {
            Level(1);
            Play("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 9");
            HealthPlayer hull = Get<HealthPlayer>("Submarine");
            // The four hull bars split 100 health into 25 each; at 80 health Hull4 shows 5/25 =
            // 0.2, within the 0.15 to 0.3 range.
            Assert.InRange(hull.health, 79, 82);
            Assert.InRange(Fill("Hull4"), 0.15f, 0.3f);
            Assert.Equal(1, Fill("Hull3"));
            Play("click Fire", "wait 9");
            // After firing, the hull is expected to recover above 88, then settle at 75, the top
            // of Hull3's range, with Hull4 empty.
            Assert.True(hull.health > 88);
            Play("wait 8");
            Assert.InRange(hull.health, 74.9f, 75.1f);
            Assert.Equal(1, Fill("Hull3"));
            Assert.Equal(0, Fill("Hull4"), 2);
        }

        [Fact]
        public void DeepWaterHurtsAndAirRunsOutUntilTheSurface()
        {
            Level(3);
            Deepness depth = Get<Deepness>("Depth");
            // Holding Down for 11 s takes the sub below y -15, where depth damage, the warning
            // sound and the depth lamp are expected.
            Play("press Down", "wait 11");
            Assert.True(Sub.position.y < -15);
            Assert.True(Get<WarningLamp>("DepthLamp").enabled);
            Assert.True(Get<Health>("Submarine").health < 100);
            Assert.True(Shown("HitFader"));
            Assert.True(Count(Sounds.Instance.audioSource, "warning") > 0);
            Assert.True(Fill("DepthBar") < 0.75f);
            // AirBar reads oxygen over 60 to three decimals; oxygen 45 would show 0.75.
            Assert.Equal(depth.oxygen / 60, Fill("AirBar"), 3);
            Assert.True(Fill("AirBar") < 0.85f);
            Assert.False(Get<WarningLamp>("AirLamp").enabled);
            // After 38 more seconds down, the air lamp is expected to come on.
            Play("release Down", "wait 38");
            Assert.True(Get<WarningLamp>("AirLamp").enabled);
            // Surfacing turns both lamps off, and air refills, so the bar rises within half a
            // second.
            Play("press Up", "wait 25");
            Assert.True(Sub.position.y > -1);
            Assert.False(Get<WarningLamp>("DepthLamp").enabled);
            Assert.False(Get<WarningLamp>("AirLamp").enabled);
            float air = Fill("AirBar");
            Play("wait 0.5");
            Assert.True(Fill("AirBar") > air);
        }

        [Fact]
        public void EnemiesAttackTheSeenSubAndSinkWhenKilled()
        {
            Level(1);
            // After 6 s within sight, the Escort attacks with a barrel barrage and at least one
            // bomb is expected to exist.
            Play("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 6");
            BotAi escort = Get<BotAi>("Escort");
            Assert.Equal(BotAi.State.attack, escort.currentState);
            Assert.Equal(BotAi.AttackState.barrelBarrage, escort.attackState);
            Assert.True(Shown("Bomb(Clone)"));
            Play("wait 3");
            Assert.Equal(BotAi.AttackState.stayAndFire, Get<BotAi>("Cruiser").attackState);
            // One torpedo is expected to kill the Escort within a second and clear its tag.
            Play("click Fire", "wait 1");
            Assert.Equal(BotAi.State.dead, escort.currentState);
            Assert.Equal("Untagged", escort.tag);
            float y = escort.transform.position.y;
            Play("wait 2");
            // The dead Escort sinks more than 1 unit in 2 s, and its object is destroyed within 28
            // s more.
            Assert.True(escort.transform.position.y < y - 1);
            Play("wait 28");
            Assert.False(escort);
        }

        [Fact]
        public void SonarMarksEachSpottedShipOnce()
        {
            Level(1);
            Play("wait 2");
            EnemyMark[] marks = Object.FindObjectsOfType<EnemyMark>();
            // Three marks for three distinct ships; the count stays 3 two seconds later, so later
            // pings add no duplicates.
            Assert.Equal(3, marks.Length);
            Assert.Equal(3, marks.Select(m => m.enemy).Distinct().Count());
            Assert.NotEmpty(Object.FindObjectsOfType<RadarPoint>());
            Assert.True(Count(Sounds.Instance.audioSource, "sonar ping") > 0);
            Play("wait 2");
            Assert.Equal(3, Object.FindObjectsOfType<EnemyMark>().Length);
        }

        [Fact]
        public void CameraCyclesPlacesAndShakesOnAHit()
        {
            Level(1);
            Transform cam = Camera.main.transform;
            // The first Camera click moves the camera to the periscope view within 0.01 units; the
            // second goes back to place 0.
            Play("click Camera");
            Assert.True(Shown("PeriscopeImage"));
            Assert.True(Vector3.Distance(GameObject.Find("PeriscopeView").transform.position, cam.position) < 0.01f);
            Play("click Camera");
            Assert.False(Shown("PeriscopeImage"));
            Assert.Equal(0, Get<CameraController>("MainCamera").currentCameraPlaceId);
            Health hull = Get<HitDetector>("Submarine").health;
            // Damage applied directly starts the shake and the hit fader at once; both are
            // expected to end within a second.
            hull.ChangeHealth(-5);
            Assert.True(Get<CameraController>("MainCamera").isShaking);
            Assert.True(Shown("HitFader"));
            Play("wait 1");
            Assert.False(Shown("HitFader"));
            Assert.False(Get<CameraController>("MainCamera").isShaking);
        }

        [Fact]
        public void MinimapPointsFollowTargetsAndGoWithThem()
        {
            Level(1);
            Play("wait 1");
            CanvasMap map = Get<CanvasMap>("MiniMap");
            // Count(p => p) counts only points whose objects still exist, because a destroyed
            // Unity object converts to false.
            Assert.Equal(2, map.mapPoints.Count(p => p));
            Transform cruiser = GameObject.Find("Cruiser").transform;
            // A map point's anchored position equals its target's world x and z, with no scaling.
            Assert.True(Vector3.Distance(new Vector2(cruiser.position.x, cruiser.position.z), map.mapPoints[0].anchoredPosition) < 0.1f);
            // 25 damage kills the Escort; 31 s later its point is expected to be gone while point
            // 0 still follows the Cruiser.
            Get<HitDetector>("Escort").health.ChangeHealth(-25);
            Play("wait 31");
            Assert.Equal(1, map.mapPoints.Count(p => p));
            Assert.True(Vector3.Distance(new Vector2(cruiser.position.x, cruiser.position.z), map.mapPoints[0].anchoredPosition) < 0.1f);
        }

        [Fact]
        public void RadarMapScrollsAndPinsFarObjectsToItsCircle()
        {
            Level(1);
            Map map = Get<Map>("RoundMap");
            GameObject near = new GameObject("Buoy"), far = new GameObject("Wreck");
            near.transform.position = new Vector3(20, -5, 30);
            far.transform.position = new Vector3(500, -5, 0);
            map.AddNew(near, null);
            map.AddNew(far, null);
            Play("axis Vertical 1", "wait 3");
            Vector3 sub = Sub.position;
            Vector2 back = map.BackGround.anchoredPosition;
            // The background moves opposite to the sub, so it sits at minus the sub's x and z.
            Assert.Equal(new Vector2(-sub.x, -sub.z), back);
            Assert.True(sub.z > 1);
            // The near buoy at world (20, 30) keeps those coordinates on the map.
            Assert.Equal(new Vector2(20, 30), map.objectsOnTheMap[0].MapTr.anchoredPosition);
            // Adding the background offset gives the wreck's place relative to the sub; 500 units
            // away along x, it is expected to sit on the circle of radius 100, at about (100, 0).
            Vector2 pinned = map.objectsOnTheMap[1].MapTr.anchoredPosition + back;
            Assert.Equal(100, pinned.magnitude, 2);
            Assert.True(pinned.x > 99);
            GameObject mark = map.objectsOnTheMap[1].MapGO;
            // Remove drops the entry, and its mark is expected to be destroyed within 0.1 s.
            map.Remove(far);
            Play("wait 0.1");
            Assert.Single(map.objectsOnTheMap);
            Assert.False(mark);
        }

        [Fact]
        public void CargoIsTakenAtTheCargoPoint()
        {
            Level(2);
            Assert.False(Shown("Cargo"));
            Assert.True(Shown("CargoGiver"));
            // Driving forward for 5.5 s reaches the cargo point: the cargo appears, the giver
            // hides and startCity becomes 2.
            Play("axis Vertical 1", "wait 5.5");
            Assert.True(Shown("Cargo"));
            Assert.False(Shown("CargoGiver"));
            Assert.Equal(2, Get<TruckManager>("Submarine").startCity);
        }

        [Fact]
        public void CheckpointsCountRespawnAndTheFinishPays()
        {
            Level(2);
            Assert.Equal("0/2", TextOf("Checkpoints"));
            // Four seconds forward, then one second reversing and diving, passes the first
            // checkpoint, which moves the respawn point to (0, -5, 15).
            Play("axis Vertical 1", "wait 4", "axis Vertical -1", "press Down", "wait 1");
            Assert.Equal("1/2", TextOf("Checkpoints"));
            Assert.Equal(new Vector3(0, -5, 15), GameObject.Find("RespawnPoint").transform.position);
            // Eleven more seconds of the same count the second checkpoint and leave the sub within
            // 1 unit of (0, -5, 30).
            Play("wait 11");
            Assert.Equal("2/2", TextOf("Checkpoints"));
            Assert.True(Vector3.Distance(new Vector3(0, -5, 30), Sub.position) < 1, "rescued at " + Sub.position);
            Play("release Down", "axis Vertical 1", "wait 6");
            Assert.True(Shown("PopupWin"));
            Assert.Equal(2150, Money);
            // The finish pays once, whatever is pressed after the win.
            Play("click Pause", "click Resume", "wait 4");
            Assert.Equal(2150, Money);
        }

        [Fact]
        public void BoosterCoolsDownAndNeedsBoosters()
        {
            Level(1);
            Button button = Get<Button>("Booster");
            // The level starts with 3 boosters.
            Assert.Equal("3", TextOf("BoosterCount"));
            // A click disables the button and empties its fill; the fill is about half after 1 s
            // and full after 2.1 s, a cooldown of about 2 s.
            Play("click Booster");
            Assert.False(button.interactable);
            Assert.True(Fill("Booster") < 0.1f);
            Play("wait 1");
            Assert.InRange(Fill("Booster"), 0.4f, 0.6f);
            Play("wait 1.1");
            Assert.True(button.interactable);
            Assert.Equal(1, Fill("Booster"));
            // With no boosters left, a click changes nothing: the button stays enabled and full,
            // and the count shows 0.
            Get<BusterContainer>("BoosterPanel").NumBuster = 0;
            Play("click Booster");
            Assert.True(button.interactable);
            Assert.Equal(1, Fill("Booster"));
            Assert.Equal("0", TextOf("BoosterCount"));
        }

        [Fact]
        public void ShootingLoadsTubesAndParksTubesNoAmmoCanFill()
        {
            // Tube skill level 3 goes with the four tube bars checked at the end.
            PlayerPrefs.SetInt("Sub1_SKILL_TORPEDOTUBE_LEVEL", 3);
            Level(1);
            // A shot at level start is expected to fire nothing (10/10 stays), and after 3.1 s of
            // loading, five clicks fire only four torpedoes, one per loaded tube.
            Play("click Fire");
            Assert.Equal("10/10", TextOf("Ammo"));
            Play("wait 3.1", "click Fire", "click Fire", "click Fire", "click Fire", "click Fire");
            Assert.Equal("6/10", TextOf("Ammo"));
            Assert.Equal(4, Count(Sounds.Instance.audioSource, "torpedo launch"));
            Play("wait 3.1");
            // With 2 rounds left after reloading, the asserts expect both to be spent, tubes 1 and
            // 2 to end empty and tubes 3 and 4 to stay full.
            Get<Shooting>("Submarine").ammo = 2;
            Play("click Fire", "click Fire", "click Fire", "wait 4");
            Assert.Equal("0/10", TextOf("Ammo"));
            Assert.Equal(new[] { 0f, 0f, 1f, 1f }, new[] { Fill("TubeBar1"), Fill("TubeBar2"), Fill("TubeBar3"), Fill("TubeBar4") });
        }

        [Fact]
        public void SonarPingsAndEnemyWeaponsKeepTheirCooldowns()
        {
            Level(1);
            Transform sub = Sub;
            // Putting both ships directly into their attack ranges lets their weapon timers run
            // with no steering.
            Get<BotAi>("Cruiser").EnemyEnteredDetectionSphere(sub, SphereDetector.DetectorType.torpedoAttacks);
            Get<BotAi>("Escort").EnemyEnteredDetectionSphere(sub, SphereDetector.DetectorType.bombAttacks);
            AudioSource sounds = Sounds.Instance.audioSource;
            var seen = new HashSet<Torpeda>();
            List<float> torpedoes = new List<float>(), bombs = new List<float>(), pings = new List<float>();
            // Steps single frames and records Time.time whenever the ping count rises or a new
            // Torpeda appears; a Bomb is a Torpeda and goes to its own list.
            for (int frame = 0; frame < 21 * 60; frame++)
            {
                int before = Count(sounds, "sonar ping");
                EngineHost.Step();
                if (Count(sounds, "sonar ping") > before) pings.Add(Time.time);
                foreach (Torpeda t in Object.FindObjectsOfType<Torpeda>())
                    if (seen.Add(t)) (t is Bomb ? bombs : torpedoes).Add(Time.time);
            }
            // Expected gaps: 10 s between the two torpedoes, 5 s between the four bombs, and more
            // than 5 s between pings, each to one decimal.
            Assert.Equal(2, torpedoes.Count);
            Assert.Equal(10, torpedoes[1] - torpedoes[0], 1);
            Assert.Equal(4, bombs.Count);
            for (int i = 1; i < bombs.Count; i++) Assert.Equal(5, bombs[i] - bombs[i - 1], 1);
            Assert.True(pings.Count >= 3);
            for (int i = 1; i < pings.Count; i++) Assert.True(pings[i] - pings[i - 1] > 5);
        }

        [Fact]
        public void BotsPickTorpedoThenBombThenApproachThenTheirDefault()
        {
            Level(1);
            Transform sub = Sub;
            BotAi escort = Get<BotAi>("Escort");
            // Spotting alone gives movingToEnemy; bomb range gives barrelBarrage; torpedo range
            // gives stayAndFire, the highest of the three.
            escort.EnemyEnteredDetectionSphere(sub, SphereDetector.DetectorType.spot);
            Assert.Equal(BotAi.State.attack, escort.currentState);
            Assert.Equal(BotAi.AttackState.movingToEnemy, escort.attackState);
            escort.EnemyEnteredDetectionSphere(sub, SphereDetector.DetectorType.bombAttacks);
            Assert.Equal(BotAi.AttackState.barrelBarrage, escort.attackState);
            escort.EnemyEnteredDetectionSphere(sub, SphereDetector.DetectorType.torpedoAttacks);
            Assert.Equal(BotAi.AttackState.stayAndFire, escort.attackState);
            // Leaving bomb range while still in torpedo range keeps stayAndFire; leaving torpedo
            // range too falls back to movingToEnemy.
            escort.EnemyLeftDetectionSphere(SphereDetector.DetectorType.bombAttacks);
            Assert.Equal(BotAi.AttackState.stayAndFire, escort.attackState);
            escort.EnemyLeftDetectionSphere(SphereDetector.DetectorType.torpedoAttacks);
            Assert.Equal(BotAi.AttackState.movingToEnemy, escort.attackState);
            // Losing the spot returns the bot to its default escort state, targeting EscortPoint.
            escort.EnemyLeftDetectionSphere(SphereDetector.DetectorType.spot);
            Assert.Equal(BotAi.State.escort, escort.currentState);
            Assert.Equal("EscortPoint", escort.target.name);
            // Once the Cruiser has taken 25 damage and a frame has passed, the Escort's default
            // becomes lookingForEnemy with a spawned SearchPoint as its target.
            Get<HitDetector>("Cruiser").health.ChangeHealth(-25);
            Play("wait 0.1");
            escort.EnemyEnteredDetectionSphere(sub, SphereDetector.DetectorType.spot);
            escort.EnemyLeftDetectionSphere(SphereDetector.DetectorType.spot);
            Assert.Equal(BotAi.State.lookingForEnemy, escort.currentState);
            Assert.Equal(BotAi.State.lookingForEnemy, escort.defaultState);
            Assert.Equal("SearchPoint(Clone)", escort.target.name);
        }

        [Fact]
        public void WinIsScheduledOnceAndLoseRewardsOnce()
        {
            Level(1);
            GameManager gm = Get<GameManager>("GameManager");
            AudioSource sound = SoundMng.Instance.audioSource;
            // With scores set to 30, two DelayedWin(1) calls give one popup between 0.9 and 1.1 s,
            // one win sound and a money total of 2030.
            gm.scoresOnCurrentLevel = 30;
            gm.DelayedWin(1);
            gm.DelayedWin(1);
            Play("wait 0.9");
            Assert.False(Shown("PopupWin"));
            Play("wait 0.2");
            Assert.True(Shown("PopupWin"));
            Assert.Equal(2030, Money);
            Assert.Equal(1, Count(sound, "win"));
            // Two Lose(7) calls pay once, from 2030 to 2037, and play one loss sound.
            gm.Lose(7);
            gm.Lose(7);
            Assert.Equal(2037, Money);
            Assert.Equal(1, Count(sound, "loss"));
            Assert.True(Shown("PopupLose"));
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void NextLevelAtTheLastLevelReloadsIt()
        {
            Level(3);
            GameManager gm = Get<GameManager>("GameManager");
            // On the last level, NextLevel keeps levelCurrent at 3 and reloads Mission3 with a new
            // GameManager and no popup.
            gm.Win();
            Play("click NextLevel");
            Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
            Assert.True(Shown("Mission3"));
            Assert.False(Shown("PopupWin"));
            Assert.NotSame(gm, Get<GameManager>("GameManager"));
        }

        [Fact]
        public void OnlyListedTargetsCountTowardsTheWin()
        {
            Level(1);
            MissionController mc = MissionController.Instance;
            // Killing the Hunter leaves both listed targets, and wrecking the Cruiser twice
            // removes it only once.
            Get<HitDetector>("Hunter").health.ChangeHealth(-25);
            Assert.Equal(2, mc.mission.targetsToDetroy.Count);
            GameObject cruiser = GameObject.Find("Cruiser");
            mc.WreckShip(cruiser);
            mc.WreckShip(cruiser);
            Assert.Single(mc.mission.targetsToDetroy);
            // No win with one target left; the win comes about 3 s after the last listed target is
            // wrecked, paying 2020.
            Play("wait 3.5");
            Assert.False(Shown("PopupWin"));
            mc.WreckShip(GameObject.Find("Escort"));
            Play("wait 3.1");
            Assert.True(Shown("PopupWin"));
            Assert.Equal(2020, Money);
        }

        [Fact]
        public void DepthAndAirWarningsSwitchOnlyOnTransitions()
        {
            Level(3);
            AudioSource sounds = Sounds.Instance.audioSource, ambient = Get<AudioSource>("Ambient");
            WarningLamp deep = Get<WarningLamp>("DepthLamp"), air = Get<WarningLamp>("AirLamp");
            // At y -20, 2.5 s give the depth lamp, three warning sounds and one start of the deep
            // ambient sound.
            Sub.position = new Vector3(0, -20, 0);
            Play("wait 2.5");
            Assert.True(deep.enabled);
            Assert.Equal(3, Count(sounds, "warning"));
            Assert.Equal(1, Count(ambient, "ambient deep"));
            // Oxygen of 11 turns the air lamp on within 2 s, with two more warnings (5 in all).
            Get<Deepness>("Depth").oxygen = 11;
            Play("wait 2");
            Assert.True(air.enabled);
            Assert.Equal(5, Count(sounds, "warning"));
            // Rising to y -5 switches the depth lamp and its on-image off, and the ambient sound
            // back to underwater.
            Sub.position = new Vector3(0, -5, 0);
            Play("wait 1");
            Assert.False(deep.enabled);
            Assert.False(Shown("DepthLampOn"));
            Assert.Equal("ambient underwater", ambient.played.Last().name);
            // At the surface the air lamp goes off; 2 s more add no warnings, and the deep ambient
            // has still started only once.
            Sub.position = new Vector3(0, 2, 0);
            Play("wait 1");
            Assert.False(air.enabled);
            int warnings = Count(sounds, "warning");
            Play("wait 2");
            Assert.Equal(warnings, Count(sounds, "warning"));
            Assert.Equal(1, Count(ambient, "ambient deep"));
            Assert.Equal("ambient surface", ambient.played.Last().name);
        }

        [Fact]
        public void HullBarsFillPiecesFromHealth()
        {
            Level(1);
            HealthPlayer hull = Get<HealthPlayer>("Submarine");
            // 60 health fills 25 + 25 + 10, giving bars of 1, 1, 0.4 and 0, with the hull lamp
            // off.
            hull.health = 60;
            EngineHost.Step();
            Assert.Equal(new[] { 1f, 1f, 0.4f, 0f }, new[] { Fill("Hull1"), Fill("Hull2"), Fill("Hull3"), Fill("Hull4") }.Select(f => (float)System.Math.Round(f, 2)));
            Assert.False(Get<WarningLamp>("HullLamp").enabled);
            // 20 health gives Hull1 20/25 = 0.8 and an empty Hull2, and turns the hull lamp on.
            hull.health = 20;
            EngineHost.Step();
            Assert.Equal(0.8f, Fill("Hull1"), 2);
            Assert.Equal(0, Fill("Hull2"));
            Assert.True(Get<WarningLamp>("HullLamp").enabled);
        }
    }
}
