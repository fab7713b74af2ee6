/*
 * Builds the Game scene in code, shared parts first: the layer collision rules, then the player
 * torpedo, enemy torpedo and bomb prefabs, which are kept in static fields so that Ship can hand
 * them to every enemy. Next come the world (water, floor, PointsAI search area, sounds, ambience,
 * sun), the GameManager popups, the submarine with its controls, weapons and cameras, the HUD,
 * GControler and MissionController. Each mission is a root object holding its own enemies and
 * goals. The helpers at the end make the colliders, waypoints, lamps, hold buttons, checkpoints
 * and ships with their lookout spheres.
 */
using System.Collections.Generic;
using BraroLia;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The Game scene: the player's submarine with its HUD, the camera, GameManager with its popups,
    /// GControler and MissionController with one Mission per level (1 sink the ships, 2 reach the
    /// Finish past the checkpoints and the cargo point, 3 reach the Finish unseen). Every mission
    /// starts at (0, -5, 0) heading +Z, under a water surface at y 0 over a sea floor at y -60.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Layer numbers, used both as GameObject.layer values and as masks shifted from 1, so 1
        /// &lt;&lt; Enemy is 512 and 1 &lt;&lt; Ground is 256.
        /// </summary>
        const int Ground = 8, Enemy = 9, Sensor = 10, Player = 11, Aim = 12;
        /// <summary>
        /// Filled by Build before any ship is made, because Ship hands these to every BotAi; a ship
        /// built earlier would get null prefabs.
        /// </summary>
        static GameObject blast, enemyTorpedo, bomb;

        public static void Build()
        {
            // The lighting settings' skybox, which SkyboxManager and DayNight tint.
            RenderSettings.skybox = new Material { name = "skybox" };
            // The project's layer collision matrix: the enemies' lookout spheres meet only the
            // player, so torpedoes pass them; a torpedo's aiming sphere meets only the enemies, so a
            // volley does not set itself off.
            for (int layer = 0; layer < 32; layer++)
            {
                // IgnoreLayerCollision is symmetric and also covers a layer paired with itself, so
                // two lookout spheres never meet each other, nor do two aiming spheres; Sensor
                // against Aim is switched off by both lines.
                if (layer != Player) Physics.IgnoreLayerCollision(Sensor, layer);
                if (layer != Enemy) Physics.IgnoreLayerCollision(Aim, layer);
            }
            GameObject[] blasts = { EngineHost.MakePrefab("Explosion"), EngineHost.MakePrefab("BigExplosion") };
            // The big explosion becomes every ship's explosion, while both prefabs are the choices
            // of each torpedo and the bomb.
            blast = blasts[1];
            Torpeda torpedo = Torpedo<Torpeda>("Torpedo", 0, blasts);
            // The player torpedo's aiming child sits on the Aim layer with an 8-unit trigger
            // sphere, so it can meet only Enemy colliders within 8 units of the torpedo.
            GameObject aim = Obj("AutoAim", torpedo.transform);
            aim.layer = Aim;
            Ball(aim, 8, true);
            aim.AddComponent<TorpedeAutoAim>().torpeda = torpedo;
            // The enemy torpedo and the bomb are separate prefabs with damage 20 and 15; the bomb
            // gets a downward falling speed and no random start rotation.
            enemyTorpedo = Torpedo<Torpeda>("EnemyTorpedo", 20, blasts).gameObject;
            Bomb b = Torpedo<Bomb>("Bomb", 15, blasts);
            b.fallingSpeed = Vector3.down;
            b.randomStartRotation = false;
            // Bomb switches its collider on two seconds after the drop.
            b.GetComponent<Collider>().enabled = false;
            bomb = b.gameObject;

            GameObject water = Obj("Water");
            water.tag = "Water";
            // The water is a 600 by 600 trigger slab, 1 unit thick and centred at y 0; the floor
            // is a solid 2-unit slab whose top lies at y -59.
            Box(water, new Vector3(600, 1, 600), true);
            GameObject floor = Obj("SeaFloor", null, new Vector3(0, -60, 0));
            floor.layer = Ground;
            Box(floor, new Vector3(600, 2, 600), false);
            // The search area spans x -40..40, y -58..0 and z 10..80, so its low corner sits 1
            // unit above the floor's top; groundOnly masks the floor layer.
            PointsAI points = Obj("PointsAI").AddComponent<PointsAI>();
            // Search points are prefabs with the same 2-unit waypoint trigger that ship waypoints
            // use.
            points.targetPrefab = Point(EngineHost.MakePrefab("SearchPoint"));
            points.pointMin = Obj("PointMin", points.transform, new Vector3(-40, -58, 10)).transform;
            points.pointMax = Obj("PointMax", points.transform, new Vector3(40, 0, 80)).transform;
            points.groundOnly = 1 << Ground;

            GameObject snd = Obj("Sounds");
            // One AudioSource serves Sounds, and SonarSound and WarningSound sit beside it on the
            // same object.
            Sounds sounds = snd.AddComponent<Sounds>();
            sounds.audioSource = snd.AddComponent<AudioSource>();
            sounds.warning = Clip("warning");
            sounds.explosions = new[] { Clip("explosion"), Clip("big explosion") };
            sounds.launchTorpedo = Clip("torpedo launch");
            sounds.sonar = Clip("sonar ping");
            snd.AddComponent<SonarSound>();
            snd.AddComponent<WarningSound>();
            AmbientSelector ambient = Obj("Ambient").AddComponent<AmbientSelector>();
            ambient.audioSource = ambient.gameObject.AddComponent<AudioSource>();
            ambient.surface = Clip("ambient surface");
            ambient.underwater = Clip("ambient underwater");
            ambient.deep = Clip("ambient deep");
            GameObject sun = Obj("Sun", null, new Vector3(0, 50, 0));
            sun.AddComponent<Light>();
            DayNight day = sun.AddComponent<DayNight>();
            // DayNight gets the very skybox material that RenderSettings uses, so any change it
            // makes reaches the rendered sky.
            day.skyBox = RenderSettings.skybox;
            day.dayCol = new Color(0.8f, 0.9f, 1f);
            day.nightCol = new Color(0.05f, 0.1f, 0.2f);

            Transform canvas = Ui("Canvas").transform;
            GameManager gm = Obj("GameManager").AddComponent<GameManager>();
            // Pause and Resume call ButtonPause with true and false; each popup below starts
            // inactive, because Popup builds it from Template.
            Btn("Pause", canvas, () => gm.ButtonPause(true));
            Btn("Link", canvas, () => gm.OpenGameUrl("https://example.com/more-games"));
            gm.popupPause = Popup("PopupPause", canvas, "PAUSE");
            Btn("Resume", gm.popupPause.transform, () => gm.ButtonPause(false));
            Btn("PauseRestart", gm.popupPause.transform, gm.ButtonRestart);
            Btn("PauseMainMenu", gm.popupPause.transform, gm.ButtonMainMenu);
            gm.popupWin = Popup("PopupWin", canvas, "VICTORY");
            Loc("WinMoney", gm.popupWin.transform, "%MONEY%");
            Btn("NextLevel", gm.popupWin.transform, gm.ButtonNextLevel);
            Btn("WinRestart", gm.popupWin.transform, gm.ButtonRestart);
            Btn("WinMainMenu", gm.popupWin.transform, gm.ButtonMainMenu);
            gm.popupLose = Popup("PopupLose", canvas, "DEFEAT");
            Btn("LoseRestart", gm.popupLose.transform, gm.ButtonRestart);
            Btn("LoseMainMenu", gm.popupLose.transform, gm.ButtonMainMenu);
            gm.popupLoading = Popup("PopupLoading", canvas, "LOADING...");

            // The player's submarine: the body the Rigidbody moves, tagged Player.
            GameObject sub = Obj("Submarine");
            sub.tag = "Player";
            // The Player layer is the only one the enemies' lookout spheres still meet.
            sub.layer = Player;
            Ball(sub, 1.5f, false);
            // Water drag: full thrust 2 alone would settle at 16, past Controls' top speed (8, up to
            // 12 with the Speed skill), so that cap decides it; diving 0.5 settles at 4.
            sub.AddComponent<Rigidbody>().drag = 0.125f;
            HealthPlayer health = sub.AddComponent<HealthPlayer>();
            health.health = health.maxHealth = 100;
            // The same HitDetector is handed to Shooting below.
            HitDetector hit = sub.AddComponent<HitDetector>();
            hit.health = health;
            Controls controls = sub.AddComponent<Controls>();
            controls.body = sub.transform;
            // The steering references are turned 60 degrees left and right of the hull, while the
            // steer target is a root object that does not move with the submarine.
            controls.rotatL = Turned("SteerLeft", sub.transform, 0, -60);
            controls.rotatR = Turned("SteerRight", sub.transform, 0, 60);
            controls.targetRotation = Obj("SteerTarget").transform;
            controls.rearMovementLamp = Img("RearLamp", canvas, "rear lamp").gameObject;
            controls.speedBar = Img("SpeedBar", canvas, "speed bar");
            // skins is set by reflection through Set; the four skin objects match the four skins
            // each submarine has in the Menu scene.
            Set(sub.AddComponent<PlayerSkinSwicher>(), "skins", new[] { Obj("Skin1", sub.transform), Obj("Skin2", sub.transform), Obj("Skin3", sub.transform), Obj("Skin4", sub.transform) });
            PropellerAutoRotator propeller = Obj("Propeller", sub.transform, new Vector3(0, 0, -3)).AddComponent<PropellerAutoRotator>();
            propeller.rotat = new Vector3(0, 0, 360);
            propeller.controls = controls;
            // The cargo starts hidden above and behind the hull with 100 hit points, and
            // TruckManager keeps its CargoManager.
            GameObject cargo = Obj("Cargo", sub.transform, new Vector3(0, 1, -1));
            cargo.AddComponent<CargoManager>().MaxHp = 100;
            cargo.SetActive(false);
            sub.AddComponent<TruckManager>().cargo = cargo.GetComponent<CargoManager>();
            GameObject zone = Obj("DetectionZone", sub.transform);
            // The detection zone stays on the Player layer so that lookout spheres can meet it;
            // its 1-unit radius adds to a lookout's radius when the two spheres overlap.
            zone.layer = Player;
            Ball(zone, 1, true);
            PlayersDetectionWarning seen = zone.AddComponent<PlayersDetectionWarning>();
            seen.warningText = Txt("DetectedWarning", canvas, "YOU ARE DETECTED").gameObject;
            seen.warningText.SetActive(false);

            Shooting shooting = sub.AddComponent<Shooting>();
            shooting.torpedePrefab = torpedo.gameObject;
            shooting.hitDetector = hit;
            // enemiesOnly is 512, the Enemy layer's bit.
            shooting.enemiesOnly = 1 << Enemy;
            shooting.shootingPoints = new Transform[4];
            shooting.torpedeBars = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                // The tube positions trace to (-0.6, 0.4, 3), (0.6, 0.4, 3), (-0.6, -0.4, 3) and
                // (0.6, -0.4, 3): odd i goes right, i of 2 or more goes low, and all sit 3 units
                // ahead. Bar i matches tube i.
                shooting.shootingPoints[i] = Obj("Tube" + (i + 1), sub.transform, new Vector3(i % 2 == 0 ? -0.6f : 0.6f, i < 2 ? 0.4f : -0.4f, 3)).transform;
                shooting.torpedeBars[i] = Img("TubeBar" + (i + 1), canvas, "tube bar");
            }
            shooting.ammoText = Txt("Ammo", canvas);
            GameObject periscope = Obj("Periscope", sub.transform, new Vector3(0, 2, 1));
            PeriscopeControls scope = periscope.AddComponent<PeriscopeControls>();
            // The periscope limits are built on the hull, the periscope's parent. Pitch -20 tilts
            // up and 20 tilts down, because a positive rotation about X points forward lower.
            scope.angleLimitUp = Turned("PeriscopeUp", periscope.transform.parent, -20, 0);
            scope.angleLimitDown = Turned("PeriscopeDown", periscope.transform.parent, 20, 0);
            shooting.periscopePoint = Obj("PeriscopeView", periscope.transform).transform;
            // The aiming point lies 100 units ahead of the periscope.
            shooting.aimingPoint = Obj("AimPoint", periscope.transform, new Vector3(0, 0, 100)).transform;

            // The camera: a smooth follow place behind the submarine and the periscope place.
            GameObject cam = Obj("MainCamera", null, new Vector3(0, -2, -10));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // The follow place starts where the camera does, then copies the position of the
            // anchor, 3 units up and 10 behind the hull, and the hull's rotation.
            CameraSmoothRotation follow = Obj("FollowPlace", null, cam.transform.position).AddComponent<CameraSmoothRotation>();
            follow.copyPositionFrom = Obj("CameraAnchor", sub.transform, new Vector3(0, 3, -10)).transform;
            follow.copyRotationFrom = sub.transform;
            CameraController cc = cam.AddComponent<CameraController>();
            // Index 0 is the follow place and index 1 the periscope view.
            cc.cameraPlaces = new[]
            {
                new CameraController.CameraPlace { place = follow.transform, smoothFollow = true },
                new CameraController.CameraPlace { place = shooting.periscopePoint, usePeriscope = true },
            };
            cc.periscopeImage = Img("PeriscopeImage", canvas, "periscope").gameObject;
            cc.periscopeImage.SetActive(false);
            Image fader = Img("HitFader", canvas, "hit flash");
            // The hit flash image is hidden and carries HideImageAfterTime pointing at its own
            // Image.
            fader.gameObject.AddComponent<HideImageAfterTime>().img = fader;
            fader.gameObject.SetActive(false);
            cc.hitGuiFader = fader.gameObject;
            SkyboxManager sky = cam.AddComponent<SkyboxManager>();
            sky.up = Obj("SkyUp").transform;
            // SkyUp marks y 0, the surface, and SkyDown marks y -40; they pair with the surface
            // and deep fog colours set below.
            sky.down = Obj("SkyDown", null, new Vector3(0, -40, 0)).transform;
            sky.fogSurface = new Color(0.5f, 0.7f, 0.9f);
            sky.fogDeep = new Color(0f, 0.1f, 0.2f);
            cc.skyboxManager = sky;
            shooting.cameraController = cc;
            Btn("Fire", canvas, shooting.BTN_LaunchTorpede);
            Btn("Camera", canvas, cc.BTN_ChangeCamera);
            // Up holds 1 and Down holds -1 while pressed.
            Pointer("Up", canvas, controls, 1);
            Pointer("Down", canvas, controls, -1);

            // HUD: hull bars, depth and air, sonar, marks and maps.
            HpBarManager bars = Ui("HullBars", canvas).AddComponent<HpBarManager>();
            bars.barPieces = new Image[4];
            // Four hull bar pieces, all showing the one HealthPlayer above.
            for (int i = 0; i < 4; i++) bars.barPieces[i] = Img("Hull" + (i + 1), bars.transform, "hull bar");
            bars.warningLamp = Lamp("HullLamp", canvas);
            bars.health = health;
            Deepness depth = Ui("Depth", canvas).AddComponent<Deepness>();
            depth.player = sub.transform;
            depth.health = health;
            depth.deepnessBar = Img("DepthBar", depth.transform, "depth bar");
            depth.oxygenBar = Img("AirBar", depth.transform, "air bar");
            // The bar is full at the surface and empty 50 units down; the line sits as far below
            // the top of the 200 high bar as the limit lies below the surface.
            depth.scalerDeepness = -0.02f;
            depth.scalerLimitLine = -200;
            depth.limitLine = Img("DepthLimitLine", depth.deepnessBar.transform, "limit line");
            depth.allLimits = new Transform[5];
            // Surface sits at y -1, and DepthLimit1..4 trace to y -15, -25, -35 and -45 (i = 1
            // gives -5 - 10), all inside the bar's 50-unit span.
            for (int i = 0; i < 5; i++) depth.allLimits[i] = Obj(i == 0 ? "Surface" : "DepthLimit" + i, null, new Vector3(0, i == 0 ? -1 : -5 - 10 * i, 0)).transform;
            depth.warningLampDeepness = Lamp("DepthLamp", canvas);
            depth.warningLampOxygen = Lamp("AirLamp", canvas);

            Image radarImg = Img("Radar", canvas, "radar");
            Radar radar = radarImg.gameObject.AddComponent<Radar>();
            radar.player = sub.transform;
            radar.rotatingThing = Rect(Img("RadarSweep", radarImg.transform, "radar sweep"));
            radar.enemyPoint = Template("RadarBlip", radarImg.transform);
            radar.enemyPoint.AddComponent<RadarPoint>();
            GameObject sonar = Obj("Sonar", sub.transform);
            AutoRotator sweep = sonar.AddComponent<AutoRotator>();
            // The sonar child spins 180 degrees a second about Y, one full turn every 2 seconds,
            // and serves as both the radar's rotator and its beam.
            sweep.rotationSpeed = new Vector3(0, 180, 0);
            radar.radarRotator = sweep;
            RadarTrigger beam = sonar.AddComponent<RadarTrigger>();
            beam.radar = radar;
            beam.maxDot = 0.99f;
            beam.guiGradient = Img("RadarGradient", radarImg.transform, "radar gradient").transform;
            EnemyMarks marks = Ui("EnemyMarks", canvas).AddComponent<EnemyMarks>();
            marks.markPrefab = Template("EnemyMark", marks.transform);
            // Each mark template gets its own RectTransform as rect before it is copied.
            marks.markPrefab.AddComponent<EnemyMark>().rect = marks.markPrefab.GetComponent<RectTransform>();

            Image mini = Img("MiniMap", canvas, "mini map");
            // The minimap is 200 by 200, with a scale of 1 on both axes.
            Rect(mini).sizeDelta = new Vector2(200, 200);
            CanvasMap canvasMap = mini.gameObject.AddComponent<CanvasMap>();
            canvasMap.map = Rect(mini);
            canvasMap.enemyPointPrefab = Template("MapEnemy", mini.transform);
            canvasMap.targetPointPrefab = Template("MapTarget", mini.transform);
            canvasMap.kx = canvasMap.ky = 1;
            Image round = Img("RoundMap", canvas, "round map");
            Map map = round.gameObject.AddComponent<Map>();
            map.Player = sub.transform;
            map.PlayersMark = Rect(Img("PlayersMark", round.transform, "players mark"));
            map.BackGround = Rect(Img("MapBackground", round.transform, "map background"));
            map.objOnMap = Template("MapObject", map.BackGround);
            map.objectsOnTheMap = new List<Map.ObjectOnTheMap>();
            map.Kx = map.Ky = 1;
            // 10000 is the square of the 100 used for the circle radius.
            map.RadarSqrRadius = 10000;
            map.CircleRadarRadius = 100;
            Txt("BalanceInfo", canvas).gameObject.AddComponent<GameTestBalance>();

            BusterContainer booster = Ui("BoosterPanel", canvas).AddComponent<BusterContainer>();
            Button boost = Btn("Booster", booster.transform, booster.Use);
            // BusterContainer's counter text, button image and button are private fields set by
            // name; the Booster button calls Use on the same container.
            Set(booster, "txtNumBuster", Txt("BoosterCount", booster.transform));
            Set(booster, "imgButton", boost.GetComponent<Image>());
            Set(booster, "button", boost);

            GControler gc = Obj("GControler").AddComponent<GControler>();
            // The submarine is GControler's only truck, with 3 boosters and three win scores, as
            // many as there are missions.
            gc.truckChanger = new[] { sub };
            gc.buster = 3;
            gc.gm = gm;
            gc.scoresWin = new[] { 100, 150, 200 };
            // The respawn point matches each mission's start at (0, -5, 0).
            gc.startPosition = Obj("RespawnPoint", null, new Vector3(0, -5, 0)).transform;
            gc.listMissionPoints = new List<MissionPoint>();
            // The counter starts at 0/2 for the two checkpoints added below before the Finish; it
            // stays hidden here, and Mission2 hands it to ShowThisObject.
            gc.barCheckPoints = Txt("Checkpoints", canvas, "0/2").gameObject.AddComponent<BarCheckPoints>();
            gc.barCheckPoints.gameObject.SetActive(false);

            MissionController mc = Obj("MissionController").AddComponent<MissionController>();
            mc.playersSubmarine = sub.transform;
            mc.missions = new Mission[3];

            // 1: sink a cruiser that patrols ahead and the ship escorting it; a submarine hunts
            // about the sea floor.
            Mission m = mc.missions[0] = NewMission("Mission1", false);
            // The cruiser starts at z 35 between waypoints at z 42 and 28, with lookout spheres of
            // 25, 15 and 8.
            BotAi cruiser = Ship("Cruiser", m.transform, new Vector3(0, 0, 35), BotAi.State.patrol, 25, 15, 8,
                Wp("CruiserWP1", m.transform, new Vector3(0, 0, 42)), Wp("CruiserWP2", m.transform, new Vector3(0, 0, 28)));
            // The escort point is a child 10 units behind the cruiser, so it moves with it; the
            // escort's torpedo radius of 0 leaves that sphere out.
            Transform escortPoint = Obj("EscortPoint", cruiser.transform, new Vector3(0, 0, -10)).transform;
            cruiser.myEscortPoints = new[] { escortPoint };
            BotAi escort = Ship("Escort", m.transform, new Vector3(6, 0, 22), BotAi.State.escort, 20, 0, 12, escortPoint);
            // The hunter starts 20 units down with no bomb sphere, and its type is switched to
            // submarine after Ship returns.
            Ship("Hunter", m.transform, new Vector3(-30, -20, 40), BotAi.State.lookingForEnemy, 12, 10, 0).botType = BotAi.BotType.submarine;
            // Only the cruiser and the escort are listed as targets; the hunter is not.
            m.targetsToDetroy.Add(cruiser.gameObject);
            m.targetsToDetroy.Add(escort.gameObject);

            // 2: the cargo point, two checkpoints and the Finish, over a shelf that rescues.
            m = mc.missions[1] = NewMission("Mission2", false);
            missionGiverCargo giver = Obj("CargoGiver", m.transform, new Vector3(0, -5, 22)).AddComponent<missionGiverCargo>();
            GameObject cargoPoint = Obj("CargoPoint", giver.transform);
            cargoPoint.AddComponent<CargoCheck>();
            // The cargo point is a child of the giver at (0, -5, 22) and has cityId 2.
            cargoPoint.AddComponent<CityInfo>().cityId = 2;
            // The checkpoints stand at z 15 and 30 and the Finish at 45, and they are added to
            // GControler's list in that order.
            gc.listMissionPoints.Add(Checkpoint("Checkpoint1", m.transform, 15));
            gc.listMissionPoints.Add(Checkpoint("Checkpoint2", m.transform, 30));
            MissionPoint finish = Checkpoint("Finish", m.transform, 45);
            // The finish MissionPoint alone pays the level; a Finish here would win a second time.
            finish.isFinish = true;
            gc.listMissionPoints.Add(finish);
            m.playersTargetPosition = finish.transform;
            GameObject shelf = Obj("Restarter", m.transform, new Vector3(0, -25, 40));
            // The shelf trigger spans x -30..30, y -26..-24 and z -20..100, beneath all three
            // gates.
            Box(shelf, new Vector3(60, 2, 120), true);
            shelf.AddComponent<Restarter>();
            m.gameObject.AddComponent<ShowThisObject>().objectToShow = gc.barCheckPoints.gameObject;

            // 3: the Finish past a guard ship whose lookout sees 8 units around it: dive below
            // y -10 or steer wide.
            m = mc.missions[2] = NewMission("Mission3", true);
            GameObject goal = Obj("Finish", m.transform, new Vector3(0, -5, 60));
            // The Finish gate is the same 20 by 20 by 2 trigger as a checkpoint, 60 units ahead.
            Box(goal, new Vector3(20, 20, 2), true);
            goal.AddComponent<Finish>();
            m.playersTargetPosition = goal.transform;
            // The guard swings between x -5 and 5 at z 30 and has only a spot sphere of 8. With
            // the detection zone's 1, the spheres meet while their centres are under 9 apart,
            // which at the start depth of 5 below the guard means within about 7.5 sideways.
            Ship("Guard", m.transform, new Vector3(0, 0, 30), BotAi.State.patrol, 8, 0, 0,
                Wp("GuardWP1", m.transform, new Vector3(-5, 0, 30)), Wp("GuardWP2", m.transform, new Vector3(5, 0, 30)));
            // All three missions are left inactive, so none of their ships or triggers run until
            // one is activated.
            foreach (Mission each in mc.missions) each.gameObject.SetActive(false);
        }

        /// <summary>
        /// An inactive UI element that its user copies and shows (the copy is set active), as the
        /// scene keeps such prefabs of the canvas beside their users.
        /// </summary>
        static GameObject Template(string name, Transform parent)
        {
            GameObject go = Img(name, parent, name).gameObject;
            go.SetActive(false);
            return go;
        }

        static RectTransform Rect(Component c)
        {
            // The cast holds only for objects made through Ui; any other object throws
            // InvalidCastException.
            return (RectTransform)c.transform;
        }

        static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
        {
            BoxCollider c = go.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = trigger;
            return c;
        }

        static SphereCollider Ball(GameObject go, float radius, bool trigger)
        {
            SphereCollider c = go.AddComponent<SphereCollider>();
            c.radius = radius;
            c.isTrigger = trigger;
            return c;
        }

        static Transform Turned(string name, Transform parent, float pitch, float yaw)
        {
            Transform t = Obj(name, parent).transform;
            // Pitch turns about local X and yaw about local Y, relative to the parent.
            t.localRotation = Quaternion.Euler(pitch, yaw, 0);
            return t;
        }

        static T Torpedo<T>(string name, float damage, GameObject[] blasts) where T : Torpeda
        {
            // The torpedo gets a 0.4 trigger sphere and a Rigidbody before its T component, and
            // shares the blasts array with every other torpedo made here.
            GameObject go = EngineHost.MakePrefab(name);
            Ball(go, 0.4f, true);
            go.AddComponent<Rigidbody>();
            T t = go.AddComponent<T>();
            t.damage = damage;
            t.possibleExplosions = blasts;
            return t;
        }

        /// <summary>A point a ship reaches when its hull touches the trigger.</summary>
        static GameObject Point(GameObject go)
        {
            Ball(go, 2, true);
            go.AddComponent<WayPoint>();
            return go;
        }

        static Transform Wp(string name, Transform parent, Vector3 position)
        {
            return Point(Obj(name, parent, position)).transform;
        }

        static GameObject Popup(string name, Transform canvas, string title)
        {
            // The popup's own image takes a sprite named after it, and its title is a child Text.
            GameObject go = Template(name, canvas);
            Txt(name + "Title", go.transform, title);
            return go;
        }

        /// <summary>A lamp that blinks while its WarningLamp is enabled; off at the start.</summary>
        static WarningLamp Lamp(string name, Transform parent)
        {
            WarningLamp lamp = Img(name, parent, "lamp").gameObject.AddComponent<WarningLamp>();
            lamp.activeLamp = Img(name + "On", lamp.transform, "lamp on").gameObject;
            lamp.activeLamp.SetActive(false);
            lamp.enabled = false;
            return lamp;
        }

        /// <summary>A hold button: pointer down dives or rises, pointer up stops.</summary>
        static void Pointer(string name, Transform parent, Controls controls, float amount)
        {
            EventTrigger trigger = Img(name, parent, name).gameObject.AddComponent<EventTrigger>();
            Entry(trigger, EventTriggerType.PointerDown, () => controls.BTN_UpAndDown(amount));
            Entry(trigger, EventTriggerType.PointerUp, () => controls.BTN_UpAndDown(0));
        }

        static Mission NewMission(string name, bool stealth)
        {
            Mission m = Obj(name).AddComponent<Mission>();
            m.isStealthMission = stealth;
            // The mission root sits at the origin, so the local start at (0, -5, 0) is also the
            // world start; targetsToDetroy is created empty so that Build can add to it.
            m.playersStartPosition = Obj(name + "Start", m.transform, new Vector3(0, -5, 0)).transform;
            m.targetsToDetroy = new List<GameObject>();
            return m;
        }

        /// <summary>A gate across the way at z, its effect shown until the player passes.</summary>
        static MissionPoint Checkpoint(string name, Transform parent, float z)
        {
            GameObject go = Obj(name, parent, new Vector3(0, -5, z));
            // The gate spans x -10..10 and y -15..5 around the path at y -5 and is 2 deep along z;
            // finishFx is an empty child.
            Box(go, new Vector3(20, 20, 2), true);
            MissionPoint p = go.AddComponent<MissionPoint>();
            p.finishFx = Obj(name + "Fx", go.transform);
            return p;
        }

        /// <summary>
        /// An enemy tagged Ship: hull, health, AI with its lookout spheres (a radius of 0 leaves
        /// one out) and the navigation agent it follows.
        /// </summary>
        static BotAi Ship(string name, Transform parent, Vector3 position, BotAi.State state, float spot, float torpedoes, float bombs, params Transform[] targets)
        {
            GameObject go = Obj(name, parent, position);
            go.tag = "Ship";
            go.layer = Enemy;
            // The hull is a solid 4 by 12 by 10 box on the Enemy layer, the only layer a torpedo's
            // aiming sphere meets.
            Box(go, new Vector3(4, 12, 10), false);
            // A body that stays still (BotAi moves the transform) so that waypoints see the hull.
            go.AddComponent<Rigidbody>();
            Health h = go.AddComponent<Health>();
            h.health = h.maxHealth = 20;
            go.AddComponent<HitDetector>().health = h;
            BotAi ai = go.AddComponent<BotAi>();
            ai.defaultState = state;
            ai.defaultTargets = targets;
            // The escort list is empty by default; the cruiser's list is replaced after Ship
            // returns.
            ai.myEscortPoints = new Transform[0];
            ai.maxSpeed = 0.5f;
            ai.shootingPoint = Obj("Gun", go.transform, new Vector3(0, -3, 6)).transform;
            ai.torpedePrefab = enemyTorpedo;
            ai.bombPrefab = bomb;
            ai.explosion = blast;
            ai.animator = go.AddComponent<Animator>();
            // groundOnly is 256, the floor layer's bit.
            ai.groundOnly = 1 << Ground;
            // The lookout range the player's detection warning counts.
            GameObject range = Obj("LookoutRange", go.transform);
            // This Detector-tagged sphere has the same radius as the spot SphereDetector made
            // next, so each ship has two spheres of its spot radius.
            range.tag = "Detector";
            range.layer = Sensor;
            Ball(range, spot, true);
            Lookout(go, SphereDetector.DetectorType.spot, spot);
            Lookout(go, SphereDetector.DetectorType.torpedoAttacks, torpedoes);
            Lookout(go, SphereDetector.DetectorType.bombAttacks, bombs);
            GameObject agent = Obj("Agent", go.transform);
            // The NavMeshAgent sits on a child object, not on the hull.
            ai.agent = agent.AddComponent<NavMeshAgent>();
            agent.AddComponent<DiversNavmesh>();
            return ai;
        }

        static void Lookout(GameObject ship, SphereDetector.DetectorType type, float radius)
        {
            // A radius of zero or less adds nothing: the escort gets no torpedo sphere and the
            // guard only its spot one. Each sphere is named after its detector type.
            if (radius <= 0) return;
            GameObject go = Obj(type.ToString(), ship.transform);
            go.layer = Sensor;
            Ball(go, radius, true);
            go.AddComponent<SphereDetector>().detectorType = type;
        }
    }
}
