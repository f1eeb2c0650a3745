// The host's part: the scenes logo, intro, main and game_add (the Unity project's .unity files), built in code
// from the game's real classes and registered with the Unity stand-in's level table.
using System.Linq;
using dorroVia.renvoVik.game;
using dorroVia.renvoVik.intro;
using dorroVia.renvoVik.logo;
using dorroVia.renvoVik.main;
using dorroVia.renvoVik.main.ads;
using dorroVia.renvoVik.main.analytics;
using dorroVia.renvoVik.main.social;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using static RenvoVik.Host.Make;
using TransitionCondition = dorroVia.renvoVik.game.SquadronView.TransitionCondition;
using WaitFor = dorroVia.renvoVik.game.PauseShipStateModel.WaitForType;

namespace RenvoVik.Host
{
  public static class Scenes
  {
    /// <summary>
    /// Layers() names the layers before anything else runs. The builders are only stored under
    /// their level names, so no scene is built here. game_add makes a new Game, and so a new set of
    /// prefabs, each time it is built.
    /// </summary>
    public static void Register()
    {
      Layers();
      Application.sceneBuilders["logo"] = Logo;
      Application.sceneBuilders["intro"] = Intro;
      Application.sceneBuilders["main"] = MainScene;
      Application.sceneBuilders["game_add"] = () => new Game();
    }

    static void Logo()
    {
      var root = Go("LogoRoot");
      root.Add<LogoRoot>();
      Go("Logo", root).Add<LogoView>();
    }

    static void Intro()
    {
      var root = Go("IntroRoot");
      root.Add<IntroRoot>();
      Go("Ship", root).Add<ShipShake>(s => s.amount = 0.2f);
    }

    static void MainScene()
    {
      var root = Go("MainRoot");
      root.Add<MainRoot>();
      // Background is created inactive, and its reference is set on ApplicationManagerView inside
      // the Add callback, so it must exist before that line.
      var background = Go("Background", root, active: false);
      Go("ApplicationManager", root).Add<ApplicationManagerView>(a => a.background = background);
      Go("PlayerModel", root).Add<PlayerModelView>();
      Go("Analytics", root).Add<ANPGoogleAnalytics>();
      Go("Ads", root).Add<ChartboostAdService>();
      Go("Social", root).Add<ANPSocialServiceView>();
      var menu = Ui("Menu", root);
      var panel = Ui("Panel", menu, active: false);
      // Ui adds a Text only when text is not null. Passing "" rather than null is what gives Text
      // a component for GetComponent to find, and it starts empty.
      var text = Ui("Text", panel, "").GetComponent<Text>();
      menu.Add<MenuView>(m => { m.panel = panel; m.text = text; });
    }

    /// <summary>
    /// The Prefabs field initializer runs before the constructor body, so every level, HUD entry
    /// and pool built below can use p's prefabs.
    /// </summary>
    class Game
    {
      readonly Prefabs p = new Prefabs();

      public Game()
      {
        var root = Go("GameRoot");
        root.Add<GameRoot>();
        var manager = Go("GameManager", root);
        manager.Add<GameManagerView>();
        Go("StartGameState", manager, active: false).Add<StartGameStateView>();
        Go("GameRunningState", manager, active: false).Add<GameRunningStateView>();
        Go("PauseGameState", manager, active: false).Add<PauseGameStateView>();
        Go("GameOverState", manager, active: false).Add<GameOverStateView>();
        Go("ScoreManager", root).Add<ScoreManagerView>();
        var levels = Go("LevelManager", root);
        // Both levels are built inside the callback as inactive children of LevelManager and
        // appended in order, so Level 1 is index 0 and Level 2 is index 1.
        levels.Add<LevelManagerView>(l => { l.levels.Add(Level1(levels)); l.levels.Add(Level2(levels)); });
        Go("SquadronManager", root).Add<SquadronManagerView>();
        Go("PowerupManager", root).Add<PowerupManagerView>();
        Go("SpaceObjectManager", root).Add<SpaceObjectManagerView>();

        var camera = Go("Main Camera", root);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // In Unity, orthographicSize is half the view height, so 8 gives a view 16 units tall, the
        // same height as the MovableArea box. The camera sits at z -10, in front of the z-0 plane
        // where Go places everything.
        camera.Add<Camera>(c => c.orthographicSize = 8);
        // Add<Camera>() returns the Camera, so .gameObject is needed to put SpaceCameraView on the
        // same object.
        Go("Background Camera", root).Add<Camera>().gameObject.Add<SpaceCameraView>();
        var touch = Go("MovableArea", root);
        touch.layer = MovableArea;
        // This is a 3D BoxCollider, 9 by 16 units, centred on the origin.
        touch.Add<BoxCollider>(b => b.size = new Vector3(9, 16, 1));
        // Each tuple is (x, y, width, height). The top border is at y 11 and the bottom at y -9.5,
        // both 14 wide; the sides are at x -6 and 6, both 24 tall.
        foreach (var (x, y, w, h) in new[] { (0f, 11f, 14f, 1f), (0f, -9.5f, 14f, 1f), (-6f, 0f, 1f, 24f), (6f, 0f, 1f, 24f) })
        {
          var border = Go("Border", root, x, y);
          border.layer = BordersBulletDespawner;
          border.Add<BoxCollider2D>(b => { b.size = new Vector2(w, h); b.isTrigger = true; });
        }

        var hud = Ui("Hud", root);
        hud.Add<dorroVia.renvoVik.hud.HudView>(h =>
        {
          h.hudPanel = Ui("HudPanel", hud);
          h.darken = Ui("Darken", hud, active: false);
          h.fps = Ui("Fps", hud, "FPS 50", false);
          // The HUD element prefabs are listed in the order score, health bar, weapon panel.
          h.hudElementPrefabs.AddRange(new[] { p.scoreHud, p.healthbarHud, p.weaponPanelHud });
        });
        Go("HealthbarEnemyManager", root).Add<dorroVia.renvoVik.hud.HealthbarEnemyManagerView>();
        Go("FloatingScoreManager", root).Add<dorroVia.renvoVik.hud.FloatingScoreManagerView>(f =>
        {
          var m = f.managerModel;
          m.scoreMin = 0; m.scoreMax = 1000; m.colorMin = Color.white; m.colorMax = Color.yellow;
          m.sizeMin = 1; m.sizeMax = 2; m.durationMin = 1; m.durationMax = 2;
        });
        Go("PowerupTooltipManager", root).Add<dorroVia.renvoVik.hud.PowerupTooltipManagerView>();
        // Each name from p.Pools() serves as both the object's name and poolName, and its prefabs
        // are stored as transforms.
        foreach (var (name, prefabs) in p.Pools())
          Go(name, root).Add<SpawnPool>(s => { s.poolName = name; s.prefabs.AddRange(prefabs.Select(x => x.transform)); });
      }

      // Level 1: two main waves (scouts then raiders; a portal gate) and a hazard area.
      GameObject Level1(GameObject manager)
      {
        var level = Go("Level 1", manager, active: false);
        PlayerSpawner(level);
        // No wave lists Escort; only the raiders' squadron state below refers to it.
        var escort = Squadron("Escort", TransitionCondition.Elimination, 0, path =>
        {
          // The Move offset dy -4 takes the cruiser from the spawner's y 9 down to the stop's y 5.
          var spawner = Spawner(path, p.cruiser, 0, 9, 1, 0, 0);
          var stop = Waypoint(path, 0, 5);
          Shoot(spawner, "Blaster", true);
          Move(spawner, stop, 0, -4);
          Pause(stop, WaitFor.Time, 3);
          Drift(stop, 5);
        });
        var scouts = Squadron("Scouts", TransitionCondition.Elimination, 0, path =>
        {
          var spawner = Spawner(path, p.fighter, -2.5f, 9, 3, 0.5f, 0.8f);
          var turn = Waypoint(path, -2.5f, 4);
          Shoot(spawner, "Blaster", true);
          Shield(spawner, true);
          Move(spawner, turn, 1, -5);
          // States on a waypoint follow the call order. Here that is shield off, turn toward the
          // player at 120, wait 1 s, turn to angle 180, wait for that rotation with 0.2, then
          // drift for 3.
          Shield(turn, false);
          Rotate(turn, Targeting.Player, r => r.speed = 120);
          Pause(turn, WaitFor.Time, 1);
          Rotate(turn, Targeting.Angle, r => r.angle = 180);
          Pause(turn, WaitFor.RotationFinished, 0.2f);
          Drift(turn, 3);
        });
        var raiders = Squadron("Raiders", TransitionCondition.Timer, 12, path =>
        {
          var spawner = Spawner(path, p.fighter, 2.5f, 9, 2, 0.5f, 1);
          var turn = Waypoint(path, 2.5f, 3);
          var exit = Waypoint(path, 7, 3);
          Shoot(spawner, "Blaster", true);
          // A null set leaves the rotation model's other fields as they are; only targeting is
          // set.
          Rotate(spawner, Targeting.Velocity, null);
          Move(spawner, turn, -1, -6);
          Rotate(turn, Targeting.Direction, r => { r.direction = Direction.Left; r.speed = 90; });
          Pause(turn, WaitFor.Time, 1.5f);
          Shoot(turn, "", false);
          // Escort is built before Raiders so that its SquadronView exists to be referenced here.
          // The reference is to the component on the escort prefab.
          State<SquadronShipStateModelView>(turn, s => s.model.squadron = escort.GetComponent<SquadronView>());
          Move(turn, exit, 1, 0);
          State<DespawnShipStateModelView>(exit, null);
        });
        // Two path fillers give Gate two Path children. The first holds only a spawner of one
        // portal at (0, 6); the second holds three fighters.
        var gate = Squadron("Gate", TransitionCondition.Elimination, 0, path => Spawner(path, p.portal, 0, 6, 1, 0, 0), path =>
        {
          var spawner = Spawner(path, p.fighter, 0, 9, 3, 2, 2);
          var stop = Waypoint(path, -2, 2);
          Shoot(spawner, "Blaster", true);
          Move(spawner, stop, -1, -7);
          Pause(stop, WaitFor.Time, 2);
          Rotate(stop, Targeting.Player, null);
          Pause(stop, WaitFor.Time, 2);
          Drift(stop, 3);
        });
        // Wave 1 holds scouts and raiders, and Wave 2 holds the gate. Hazards is added last as the
        // level's final child.
        Wave(level, "Wave 1", scouts, raiders);
        Wave(level, "Wave 2", gate);
        Hazards(level);
        return level;
      }

      // Level 2: bombers, and a runner that ends the level in defeat when it reaches its goal.
      GameObject Level2(GameObject manager)
      {
        var level = Go("Level 2", manager, active: false);
        PlayerSpawner(level);
        var bombers = Squadron("Bombers", TransitionCondition.Elimination, 0, path =>
        {
          var spawner = Spawner(path, p.bomber, -2, 9, 2, 1, 2);
          var stop = Waypoint(path, -2, 0);
          Shoot(spawner, "Blaster", true);
          // dy -9 takes the bombers from y 9 to the stop at y 0.
          Move(spawner, stop, 1, -9);
          Drift(stop, 4);
        });
        var runners = Squadron("Runners", TransitionCondition.Timer, 20, path =>
        {
          var spawner = Spawner(path, p.runner, 0, 9, 1, 3, 0);
          var goal = Waypoint(path, 0, -7);
          // dy -16 takes the runner from y 9 to the goal at y -7.
          Move(spawner, goal, 0, -16);
          State<GoalShipStateModelView>(goal, g => { g.model.gameOverModel.victory = false; g.model.gameOverModel.gameOverText = "An enemy got through!"; });
        });
        Wave(level, "Wave 1", bombers, runners);
        Hazards(level);
        return level;
      }

      void PlayerSpawner(GameObject level)
      {
        // The player spawner is a direct child of the level, not of a squadron path. It uses angle
        // 0 instead of the default 180 that the enemy spawners keep.
        var spawner = Spawner(level, p.player, 0, -5, 1, 0, 0, 0);
        State<PlayerControlShipStateModelView>(spawner, null);
        State<GoalShipStateModelView>(spawner, g => { g.model.gameOverModel.victory = true; g.model.gameOverModel.gameOverText = "Level Complete!"; });
      }

      void Hazards(GameObject level)
      {
        // The area sits at y 10, one unit above the enemy spawners at y 9 and one below the top
        // border at y 11.
        Go("Hazards", level, 0, 10).Add<SpawnerAreaView>(a =>
        {
          a.width = 8; a.delay = 0.5f;
          a.objects.Add(new SpawnerAreaView.ObjectSpawn { so = p.asteroid, chance = 0.04f });
          a.objects.Add(new SpawnerAreaView.ObjectSpawn { so = p.mine, chance = 0.02f });
          a.objects.Add(new SpawnerAreaView.ObjectSpawn { so = p.wormHole, chance = 0.01f });
        });
      }

      static void Wave(GameObject level, string name, params GameObject[] squadrons)
      {
        // Each squadron prefab is wrapped in a new SquadronTemplate, in argument order. An empty
        // params array gives a wave with no squadrons.
        Go(name, level).Add<Wave>(w => w.squadrons.AddRange(squadrons.Select(s => new Wave.SquadronTemplate { squadronPrefab = s })));
      }

      static GameObject Squadron(string name, TransitionCondition end, float timer, params System.Action<GameObject>[] paths)
      {
        // The squadron is built at the scene root. Each filler gets its own new Path child, in
        // order. Prefab then sets layer 0 on the whole tree and marks it as an asset. The timer is
        // set even for Elimination, where callers pass 0.
        var go = Go(name);
        go.Add<SquadronView>(s => { s.transitionCondition = end; s.timer = timer; });
        foreach (var fill in paths)
        {
          var path = Go("Path", go);
          path.Add<Path>();
          fill(path);
        }
        return Prefab(go);
      }

      static GameObject Spawner(GameObject parent, SpaceObjectView so, float x, float y, int count, float startDelay, float delay, float angle = 180)
      {
        // A spawner is a renamed waypoint with a SpawnerView, so the same state helpers can be
        // attached to it.
        var go = Waypoint(parent, x, y);
        go.name = "Spawner";
        go.Add<SpawnerView>(s => { s.model.so = so; s.model.count = count; s.model.startDelay = startDelay; s.model.delay = delay; s.model.angle = angle; });
        return go;
      }

      static GameObject Waypoint(GameObject parent, float x, float y)
      {
        var go = Go("Waypoint", parent, x, y);
        go.Add<Waypoint>();
        return go;
      }

      static T State<T>(GameObject waypoint, System.Action<T> set) where T : ShipStateModelView
      {
        // Each state gets its own child of the waypoint, named after the view type. This makes the
        // call order on a waypoint the child order that Waypoint.states reads. A null set is
        // skipped by Add.
        return Go(typeof(T).Name, waypoint).Add(set);
      }

      // Move along a Bezier curve from the waypoint by (dx, dy) to the next waypoint.
      static void Move(GameObject waypoint, GameObject to, float dx, float dy)
      {
        var go = Go("Move", waypoint);
        // Four control points make one cubic segment (3n+1 with n = 1), so the curve leaves and
        // arrives vertically. For example, dx 1 and dy -5 give (0,0), (0,-1.67), (1,-3.33),
        // (1,-5).
        go.Add<BezierSpline>(b => b.points = new[] { Vector3.zero, new Vector3(0, dy / 3, 0), new Vector3(dx, dy * 2 / 3, 0), new Vector3(dx, dy, 0) });
        // The target must already carry a Waypoint, as Waypoint and Spawner make, or toWaypoint is
        // null.
        go.Add<MovingShipStateModelView>(m => m.model.toWaypoint = to.GetComponent<Waypoint>());
      }

      static void Shoot(GameObject waypoint, string weapon, bool shooting)
      {
        // The tier is always 0.
        State<ShootingShipStateModelView>(waypoint, s => { s.model.weaponName = weapon; s.model.tier = 0; s.model.shooting = shooting; });
      }

      static void Shield(GameObject waypoint, bool on)
      {
        State<ShieldShipStateModelView>(waypoint, s => s.model.shield = on);
      }

      static void Rotate(GameObject waypoint, Targeting targeting, System.Action<RotatingShipStateModel> set)
      {
        // targeting is set before the optional callback runs, so the callback can change the other
        // fields.
        State<RotatingShipStateModelView>(waypoint, r => { r.model.targeting = targeting; if (set != null) set(r.model); });
      }

      static void Pause(GameObject waypoint, WaitFor waitFor, float delay)
      {
        State<PauseShipStateModelView>(waypoint, s => { s.model.waitFor = waitFor; s.model.pauseDelay = delay; });
      }

      static void Drift(GameObject waypoint, float time)
      {
        // Only time varies; the speed range is always (2, 3).
        State<DriftShipStateModelView>(waypoint, s => { s.model.speedRange = new Vector2(2, 3); s.model.time = time; });
      }
    }
  }
}
