// The host's part: the game_add scene's prefabs (what the Unity project kept as prefab assets), built in
// code from the game's real classes with placeholder art (empty objects, no meshes, sprites or sounds).
using System.Collections.Generic;
using dorroVia.Common;
using dorroVia.renvoVik.game;
using UnityEngine;
using UnityEngine.UI;
using static RenvoVik.Host.Make;
using RotationType = dorroVia.renvoVik.game.WeaponModel.GunRotation.RotationType;

namespace RenvoVik.Host
{
  /// <summary>
  /// Builds every prefab in the constructor and keeps each in a field. The constructor's order is a
  /// dependency order, because later prefabs hold references to earlier ones.
  /// </summary>
  public class Prefabs
  {
    public GameObject hitExplosion, shipExplosion, fragment, novaExplosion, muzzle;
    public BulletView vulcanBullet, laser, rocket, shrapnel, enemyBullet, nova;
    public PowerupView vulcanPowerup, rocketsPowerup, repairPowerup, shieldPowerup, hullPowerup;
    public SpaceObjectView player, fighter, cruiser, bomber, runner, portal, asteroid, smallAsteroid, mine, wormHole;
    public GameObject scoreHud, healthbarHud, weaponPanelHud, enemyHealthbar, floatingScore, powerupTooltip;

    /// <summary>
    /// hitExplosion comes before fragment, because the fragment points back to it. fragment comes
    /// before shipExplosion and novaExplosion, because an explosion with a shake strength adds the
    /// fragment twice. muzzle must exist before the first Gun call, which is the rocket's
    /// sub-weapon.
    /// </summary>
    public Prefabs()
    {
      // No strength is passed here, so no ExplosionView is added and the still-null fragment field
      // is never read.
      hitExplosion = Explosion("HitExplosion", 0.3f);
      // Each fragment lives 0.3 to 0.8 seconds and refers to the hit explosion.
      fragment = Prefab(Go("Fragment").Add<ExplosionPart>(p => { p.explosion = hitExplosion; p.lifetime = new Vector2(0.3f, 0.8f); }).gameObject);
      shipExplosion = Explosion("ShipExplosion", 1.5f, 1);
      novaExplosion = Explosion("NovaExplosion", 0.6f, 0.5f);
      muzzle = Muzzle();

      // Speed 14 makes Projectile set a warmup speed of 7 and a fire speed of 14 with acceleration
      // 14, both clamped to 0 to 14.
      vulcanBullet = Projectile("VulcanBullet", 14, 1);
      shrapnel = Projectile("Shrapnel", 10, 0.5f);
      enemyBullet = Projectile("EnemyBullet", 6, 1);
      // The rocket is a tracking projectile with explosion radius 1.5 that carries its own
      // one-tier weapon. That weapon is built with no ship, then Projectile reparents it under the
      // rocket. Its gun fires shrapnel with a magazine of 2.
      rocket = Projectile("Rocket", 8, 3, 1.5f, true, Weapon(null, "Shrapnel", 0, t => Gun(t, "Gun", shrapnel, 0, 0.15f, 0.05f, 0.3f, 2, 1)));
      laser = Laser();
      nova = Nova();

      // Each last lambda sets only its subtype's field, after Powerup has filled the shared ones.
      vulcanPowerup = Powerup<WeaponPowerupView, WeaponPowerupModel>("VulcanPowerup", PowerupType.Weapon, "VULCAN UP", m => m.weaponName = "Vulcan");
      rocketsPowerup = Powerup<WeaponPowerupView, WeaponPowerupModel>("RocketsPowerup", PowerupType.Weapon, "ROCKETS", m => m.weaponName = "Rockets");
      repairPowerup = Powerup<RepairPowerupView, RepairPowerupModel>("RepairPowerup", PowerupType.Repair, "REPAIR", m => m.repairAmountRange = new Vector2(2, 5));
      shieldPowerup = Powerup<ShieldUpgradePowerupView, ShieldUpgradePowerupModel>("ShieldUpgradePowerup", PowerupType.ShieldUpgrade, "SHIELD UP", m => m.shieldUpgradeAmount = 2);
      hullPowerup = Powerup<HullUpgradePowerupView, HullUpgradePowerupModel>("HullUpgradePowerup", PowerupType.HullUpgrade, "HULL UP", m => m.hullUpgradeAmount = 2);

      // Ships come after the bullets and powerups because their guns and loot tables reference
      // them.
      player = PlayerShip();
      // Fighter: 3 hit points, no shields, 100 score, speed 3, and two loot entries with drop
      // chance 0.25 each.
      fighter = EnemyShip("Fighter", 3, 0, 100, 3, Blaster(RotationType.Random), Loot(0.25f, vulcanPowerup), Loot(0.25f, repairPowerup));
      cruiser = EnemyShip("Cruiser", 20, 10, 500, 2, Blaster(RotationType.Once), Loot(0.5f, rocketsPowerup), Loot(0.5f, shieldPowerup), Loot(1, hullPowerup));
      bomber = EnemyShip("Bomber", 6, 0, 200, 2, t => Gun(t, "Gun", nova, 0, 0.5f, 0.3f, 1.5f, 1, 1));
      // A null gun gives the runner no Blaster weapon at all.
      runner = EnemyShip("Runner", 8, 0, 300, 1.5f, null);
      portal = Portal();
      smallAsteroid = Hazard<AsteroidView, AsteroidModel>("SmallAsteroid", 0.4f, 2, 25, m => m.speedRange = new Vector2(1, 2));
      // Built after the small asteroid because the next line lists the small asteroid twice among
      // what spawns on the asteroid's death.
      asteroid = Hazard<AsteroidView, AsteroidModel>("Asteroid", 0.7f, 4, 50, m => m.speedRange = new Vector2(1, 2));
      ((AsteroidView)asteroid).spawnsOnDeath.AddRange(new[] { smallAsteroid, smallAsteroid });
      mine = Hazard<MineView, MineModel>("Mine", 0.4f, 1, 0, m => { m.speedRange = new Vector2(1, 1.5f); m.radius = 2.5f; m.damage = 4; });
      // Zero hit points means Hazard gives the worm hole no explosion.
      wormHole = Hazard<WormHoleView, WormHoleModel>("WormHole", 1.5f, 0, 0, m => { m.speedRange = new Vector2(0.5f, 1); m.damagePerSec = 2; });

      scoreHud = ScoreHud();
      // The lambda stores the Health and Shield fill objects that Healthbar creates on the view.
      healthbarHud = Healthbar<dorroVia.renvoVik.hud.HealthbarView>("HealthbarView", (v, h, s) => { v.fillHealth = h; v.fillShield = s; });
      enemyHealthbar = Healthbar<dorroVia.renvoVik.hud.HealthbarEnemyView>("EnemyHealthbar", (v, h, s) => { v.fillHealth = h; v.fillShield = s; });
      weaponPanelHud = WeaponPanel();
      floatingScore = Floating<FloatingScoreView>("FloatingScore", "FloatingScores");
      powerupTooltip = Floating<PowerupTooltipView>("PowerupTooltip", "PowerupTooltips");
    }

    // An explosion returned to its pool after `duration`; with a shake strength it also throws two fragments.
    GameObject Explosion(string name, float duration, float strength = -1)
    {
      var go = Go(name);
      // Every explosion goes back to the Explosions pool after duration seconds.
      go.Add<TimedDestroyView>(t => { t.poolName = "Explosions"; t.duration = duration; });
      Go("Particles", go).Add<ParticleSystem>();
      // The same fragment prefab is added twice, so each such explosion has two fragments.
      if (strength >= 0) go.Add<ExplosionView>(e => { e.strength = strength; e.fragments.Add(fragment); e.fragments.Add(fragment); });
      return Prefab(go);
    }

    static GameObject Muzzle()
    {
      var go = Go("Muzzle");
      go.Add<MuzzleView>(m =>
      {
        // Particle alpha runs 0 to 1 in warmup, stays at 1 while firing and runs 1 to 0 in
        // cooloff.
        m.tweenWarmup = Glow(go, "Warmup", 0, 1);
        m.tweenFire = Glow(go, "Fire", 1, 1);
        m.tweenCooloff = Glow(go, "Cooloff", 1, 0);
        m.muzzle = Go("Flash", go, active: false);
      });
      return Prefab(go);
    }

    static TweenParticlesAlpha Glow(GameObject muzzle, string name, float from, float to)
    {
      var go = Go(name, muzzle, active: false);
      go.Add<ParticleSystem>();
      return go.Add<TweenParticlesAlpha>(t => { t.alphaFrom = from; t.alphaTo = to; });
    }

    BulletView Projectile(string name, float speed, float damage, float radius = 0, bool tracking = false, WeaponManager subWeapon = null)
    {
      var go = Go(name);
      var view = go.Add<ProjectileBulletView>();
      // Every projectile gets a trigger circle of radius 0.15.
      go.Circle(0.15f);
      var m = (ProjectileBulletModel)view.Model;
      // A bullet with a sub-weapon goes straight to firing: its sub-weapon's guns get their state when it fires.
      m.warmupTime = subWeapon == null ? 0.05f : 0; m.cooloffTime = 0.05f; m.damage = damage; m.destroyTime = 4;
      m.velocitySettingsWarmup.speed = speed / 2; m.velocitySettingsWarmup.speedClamp = new Vector2(0, speed);
      m.velocitySettingsFire.speed = speed; m.velocitySettingsFire.acceleration = speed; m.velocitySettingsFire.speedClamp = new Vector2(0, speed);
      m.explosion = hitExplosion.transform;
      m.radiusOfExplosion = radius;
      m.tracking = tracking; m.trackingAngle = 60; m.trackingTime = 2; m.rotationSpeed = 180;
      if (subWeapon != null) subWeapon.transform.SetParent(go.transform, false);
      // Tracking projectiles go on the Player layer and others stay on layer 0. SetLayer covers
      // the whole hierarchy, including a sub-weapon.
      return Prefab(go, tracking ? Player : 0).GetComponent<BulletView>();
    }

    BulletView Laser()
    {
      var go = Go("Laser");
      var view = go.Add<LaserBulletView>();
      var m = (LaserBulletModel)view.Model;
      m.warmupTime = 0.1f; m.cooloffTime = 0.2f; m.damage = 1; m.distance = 12; m.damageTickTime = 0.1f; m.explosion = hitExplosion.transform;
      // A single line renderer child draws the beam, 0.2 wide.
      view.lines.Add(new LaserBulletView.LineData { renderer = Go("Line", go).Add<LineRenderer>(), color = Rgb(0.3f, 0.6f, 1), width = 0.2f });
      return Prefab(go).GetComponent<BulletView>();
    }

    BulletView Nova()
    {
      var go = Go("Nova");
      var m = (NovaBulletModel)go.Add<NovaBulletView>().Model;
      m.warmupTime = 0.5f; m.cooloffTime = 0.1f; m.fireTime = 0.3f; m.damage = 4; m.radiusOfExplosion = 2.5f; m.explosion = novaExplosion.transform;
      return Prefab(go).GetComponent<BulletView>();
    }

    // A weapon: a WeaponManager with one tier object per `tiers` entry (each adds its guns), starting at `tierId`.
    static WeaponManager Weapon(GameObject ship, string name, int tierId, params System.Action<GameObject>[] tiers)
    {
      // The weapon sits 0.6 above its ship's center. With a null ship it starts as a root object.
      var go = Go(name, ship, 0, 0.6f);
      var manager = go.Add<WeaponManager>();
      foreach (var addGuns in tiers)
      {
        // Tiers are named Tier1, Tier2 and so on, because the count is read before the new tier is
        // added.
        var tier = Go("Tier" + (manager.weaponTiers.Count + 1), go);
        addGuns(tier);
        manager.weaponTiers.Add(tier.Add<WeaponTier>());
      }
      // A negative tierId, used for the player's Rockets, leaves TierId as WeaponManager starts
      // it.
      if (tierId >= 0) manager.TierId = tierId;
      return manager;
    }

    dorroVia.renvoVik.game.WeaponView Gun(GameObject tier, string name, BulletView bullet, float x, float warmup, float fire, float cooloff, int magazine, float reload,
      RotationType rotation = RotationType.None, float angle = 0)
    {
      var go = Go(name, tier, x, 0);
      // The gun is turned about z; the vulcan's second-tier guns use 5 and -5 degrees.
      go.transform.localRotation = Quaternion.Euler(0, 0, angle);
      return go.Add<dorroVia.renvoVik.game.WeaponView>(w =>
      {
        var m = w.model;
        m.bullet = bullet; m.warmupTime = warmup; m.fireTime = fire; m.cooloffTime = cooloff; m.magazineMax = magazine; m.reloadTime = reload;
        m.gunRotation.rotationType = rotation; m.gunRotation.curve = Linear(); m.gunRotation.degrees = 30; m.gunRotation.timespan = 0.5f;
        // Only rotation types other than None rotate during warmup and fire. Once and Random also
        // reset their ready rotation on start.
        m.gunRotation.fireRotation.rotating = m.gunRotation.warmupRotation.rotating = rotation != RotationType.None;
        m.gunRotation.readyRotation.resetOnStart = rotation == RotationType.Once || rotation == RotationType.Random;
        w.muzzleExplosion = muzzle.GetComponent<MuzzleView>();
        // Each gun gets its own FireSound child with an AudioSource.
        w.fireSound = Sound(go, "FireSound");
      });
    }

    static CPSound Sound(GameObject parent, string name)
    {
      var go = Go(name, parent);
      go.Add<AudioSource>();
      return go.Add<CPSound>();
    }

    System.Action<GameObject> Blaster(RotationType rotation)
    {
      // The lambda reads enemyBullet when Weapon calls it during EnemyShip, after the field is
      // set. Blasters differ only in rotation type.
      return t => Gun(t, "Gun", enemyBullet, 0, 0.2f, 0.1f, 0.8f, 3, 1.5f, rotation);
    }

    static LootModel.LootItem Loot(float chance, PowerupView powerup)
    {
      return new LootModel.LootItem { dropChance = chance, powerup = powerup };
    }

    // The parts every ship has: body collider, mesh to tilt, shield, thruster.
    static T Ship<T>(string name, float radius, float hitpoints, float shields, int score, float speed) where T : ShipView
    {
      var go = Go(name);
      var view = go.Add<T>();
      go.Circle(radius);
      var m = view.shipModel;
      m.hullSettings.hitpointsBase = hitpoints; m.hullSettings.shieldsBase = shields;
      // These are shared defaults that PlayerShip and Portal partly overwrite afterwards.
      m.hullSettings.shieldRechargeDelay = 2; m.hullSettings.shieldsRechargeSpeed = 1; m.hullSettings.invulnerabilityTime = 1;
      m.score = score; m.speed = speed; m.displacementRubberBand = 0.25f;
      // Tilt acts on an empty Mesh child around the y axis, so the collider on the root is not
      // turned.
      m.tiltSettings.shipMesh = Go("Mesh", go).transform;
      m.tiltSettings.tiltMax = 20; m.tiltSettings.tiltSpeed = 4; m.tiltSettings.tiltAxis = new Vector3(0, 1, 0);
      m.rotationSettings.rotationSpeed = 180;
      // The shield starts inactive.
      view.shield = Go("Shield", go, active: false);
      var thruster = Go("Thruster", go, 0, -0.5f);
      // The thruster's particle system sits on the Thruster object itself.
      thruster.Add<ThrusterView>(t => t.particles = thruster.Add<ParticleSystem>());
      return view;
    }

    SpaceObjectView PlayerShip()
    {
      // Player: radius 0.5, 10 hit points, 5 shields, score 0, speed 5.
      var view = Ship<PlayerShipView>("PlayerShip", 0.5f, 10, 5, 0, 5);
      var go = view.gameObject;
      var m = (PlayerShipModel)view.shipModel;
      m.tiltSpeedThreshold = 0.02f; m.displacementRubberBand = 0.15f; m.hullSettings.invulnerabilityTime = 2;
      m.hullSettings.explosion = shipExplosion;
      // Vulcan tier 1 has one center gun. Tier 2 has two guns at x -0.3 and 0.3, one ping-ponging
      // and one looping.
      Weapon(go, "Vulcan", 0,
        t => Gun(t, "Gun", vulcanBullet, 0, 0.02f, 0.05f, 0.08f, 20, 0.6f),
        t => { Gun(t, "GunL", vulcanBullet, -0.3f, 0.02f, 0.05f, 0.08f, 20, 0.6f, RotationType.PingPong, 5); Gun(t, "GunR", vulcanBullet, 0.3f, 0.02f, 0.05f, 0.08f, 20, 0.6f, RotationType.Loop, -5); });
      Weapon(go, "Photon", 0,
        t => Gun(t, "Gun", laser, 0, 0.1f, 1, 0.2f, 100, 1),
        t => { Gun(t, "GunL", laser, -0.3f, 0.1f, 1, 0.2f, 100, 1); Gun(t, "GunR", laser, 0.3f, 0.1f, 1, 0.2f, 100, 1); });
      // Rockets has one tier and tierId -1.
      Weapon(go, "Rockets", -1, t => Gun(t, "Gun", rocket, 0, 0.3f, 0.1f, 0.5f, 4, 2));
      var states = Go("States", go);
      Go("PlayerControl", states, active: false).Add<PlayerControlShipStateView>();
      Go("Goal", states, active: false).Add<GoalShipStateView>();
      // The sounds are added in the PowerupType enum's order, under the same names.
      foreach (var type in new[] { "Weapon", "Repair", "ShieldUpgrade", "HullUpgrade" })
        ((PlayerShipView)view).powerupSounds.Add(Sound(go, type));
      // The whole player hierarchy, weapons included, goes on the Player layer.
      return Prefab(go, Player).GetComponent<SpaceObjectView>();
    }

    SpaceObjectView EnemyShip(string name, float hitpoints, float shields, int score, float speed, System.Action<GameObject> gun, params LootModel.LootItem[] loot)
    {
      var view = Ship<EnemyShipView>(name, 0.5f, hitpoints, shields, score, speed);
      var go = view.gameObject;
      // Each enemy gets its own explosion prefab, for example FighterExplosion, lasting 1.5
      // seconds with strength 1.
      view.shipModel.hullSettings.explosion = Explosion(name + "Explosion", 1.5f, 1);
      view.shipModel.hullSettings.loot.items.AddRange(loot);
      if (gun != null) Weapon(go, "Blaster", 0, gun);
      // Every state child starts inactive.
      var states = Go("States", go);
      Go("Move", states, active: false).Add<MovingShipStateView>();
      Go("Rotate", states, active: false).Add<RotatingShipStateView>();
      Go("Shoot", states, active: false).Add<ShootingShipStateView>();
      Go("Shield", states, active: false).Add<ShieldShipStateView>();
      Go("Pause", states, active: false).Add<PauseShipStateView>();
      Go("Drift", states, active: false).Add<DriftShipStateView>();
      Go("Despawn", states, active: false).Add<DespawnShipStateView>();
      Go("Goal", states, active: false).Add<GoalShipStateView>();
      Go("Squadron", states, active: false).Add<SquadronShipStateView>();
      // The whole enemy hierarchy goes on the Enemy layer.
      return Prefab(go, Enemy).GetComponent<SpaceObjectView>();
    }

    SpaceObjectView Portal()
    {
      // The portal reuses the ship parts with radius 1, 30 hit points, 1000 score and speed 0.1.
      var view = Ship<PortalView>("Portal", 1, 30, 0, 1000, 0.1f);
      // Zero invulnerability, so every hit on the portal counts.
      view.shipModel.hullSettings.invulnerabilityTime = 0;
      view.shipModel.hullSettings.explosion = Explosion("PortalExplosion", 1.5f, 2);
      return Prefab(view.gameObject, Enemy).GetComponent<SpaceObjectView>();
    }

    SpaceObjectView Hazard<TView, TModel>(string name, float radius, float hitpoints, int score, System.Action<TModel> set)
      where TView : SpaceObjectView where TModel : SpaceObjectModel
    {
      var go = Go(name);
      var view = go.Add<TView>();
      go.Circle(radius);
      var m = (TModel)view.Model;
      // Only hazards with hit points get an explosion. Since no strength is passed, it has no
      // fragments.
      m.hullSettings.hitpointsBase = hitpoints; m.hullSettings.explosion = hitpoints > 0 ? Explosion(name + "Explosion", 0.5f) : null;
      // set runs next, after these defaults, so it can override them.
      m.score = score;
      set(m);
      // The pool name comes from the model's SpaceObjectType, so it matches Pools() names such as
      // Asteroid, Mine and WormHole.
      go.Add<TimedDestroyView>(t => { t.poolName = m.SpaceObjectType.ToString(); t.duration = 15; });
      return Prefab(go, Enemy).GetComponent<SpaceObjectView>();
    }

    static PowerupView Powerup<TView, TModel>(string name, PowerupType type, string tooltip, System.Action<TModel> set)
      where TView : PowerupView where TModel : PowerupModel
    {
      var go = Go(name);
      var view = go.Add<TView>();
      go.Circle(0.4f);
      var m = (TModel)view.Model;
      // These are the fields every powerup shares; set then fills the subtype's own.
      m.powerupType = type; m.tooltip = tooltip; m.textColor = Color.yellow; m.speedRange = new Vector2(1, 2);
      set(m);
      // Powerups return to the Powerup pool after 15 seconds.
      go.Add<TimedDestroyView>(t => { t.poolName = "Powerup"; t.duration = 15; });
      return Prefab(go).GetComponent<PowerupView>();
    }

    static GameObject ScoreHud()
    {
      var go = Ui("ScoreView", null);
      go.Add<dorroVia.renvoVik.hud.ScoreView>(v => v.scoreText = Ui("Score", go, "SCORE: 0").GetComponent<Text>());
      return Prefab(go);
    }

    static GameObject Healthbar<T>(string name, System.Action<T, GameObject, GameObject> set) where T : Component
    {
      // Arguments are evaluated left to right: the view is added first, then the Health fill, then
      // the Shield fill.
      var go = Ui(name, null);
      set(go.Add<T>(), Fill(go, "Health", Color.green), Fill(go, "Shield", Rgb(0.3f, 0.6f, 1)));
      return Prefab(go);
    }

    static GameObject Fill(GameObject bar, string name, Color color)
    {
      var go = Ui(name, bar);
      go.Add<Image>().color = color;
      // The fill flashes from white to its color over 0.3 seconds, and only when started
      // explicitly.
      go.Add<TweenImageColor>(t => { t.colorFrom = Color.white; t.colorTo = color; t.time = 0.3f; t.playOnEnable = false; });
      return go;
    }

    static GameObject WeaponPanel()
    {
      var go = Ui("WeaponPanelView", null);
      var list = Ui("WeaponList", go);
      foreach (var weapon in new[] { "Vulcan", "Photon", "Rockets" })
      {
        // The item names match the player's weapon names, and each text starts at 0.
        var item = Ui(weapon, list, "0");
        item.Add<dorroVia.renvoVik.hud.WeaponView>(v => v.text = item.GetComponent<Text>());
      }
      // WeaponListView is added only after its items exist.
      list.Add<dorroVia.renvoVik.hud.WeaponListView>();
      go.Add<dorroVia.renvoVik.hud.WeaponPanelView>(v => v.root = list);
      return Prefab(go);
    }

    static GameObject Floating<T>(string name, string pool) where T : Component
    {
      var go = Ui(name, null, "");
      // The text rises 80 units over Tween's default time of 1 second while fading to clear, and
      // is pooled again after 1.5 seconds.
      go.Add<TweenDeltaRectPosition>(t => t.delta = new Vector3(0, 80, 0));
      go.Add<TweenTextColor>(t => { t.colorFrom = Color.white; t.colorTo = Color.clear; });
      go.Add<TimedDestroyView>(t => { t.poolName = pool; t.duration = 1.5f; });
      go.Add<T>();
      return Prefab(go);
    }

    /// <summary>
    /// Pairs each pool name with its prefabs. GameObject prefabs are given by their transform
    /// because the tuple holds Components.
    /// </summary>
    public IEnumerable<(string pool, Component[] prefabs)> Pools()
    {
      yield return ("Player", new Component[] { player });
      yield return ("Enemy", new Component[] { fighter, cruiser, bomber, runner });
      yield return ("Portal", new Component[] { portal });
      yield return ("Asteroid", new Component[] { asteroid, smallAsteroid });
      yield return ("Mine", new Component[] { mine });
      yield return ("WormHole", new Component[] { wormHole });
      yield return ("Powerup", new Component[] { vulcanPowerup, rocketsPowerup, repairPowerup, shieldPowerup, hullPowerup });
      yield return ("Bullets", new Component[] { vulcanBullet, laser, rocket, shrapnel, enemyBullet, nova });
      yield return ("Explosions", new Component[] { hitExplosion.transform, fragment.transform });
      yield return ("FloatingScores", new Component[] { floatingScore.transform });
      yield return ("Healthbars", new Component[] { enemyHealthbar.transform });
      yield return ("PowerupTooltips", new Component[] { powerupTooltip.transform });
    }
  }
}
