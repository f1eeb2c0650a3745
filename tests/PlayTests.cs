/*
 * Gameplay tests built on GameTest. Each test starts a game, places objects with Spawn, listens to
 * the game context's signals through FromGame, steps the engine in 0.02 s frames and checks
 * positions, angles, hit points and states read from views and models. The helpers here turn
 * Unity's 0–360 Euler angles into signed ones and list live objects and squadron names. They also
 * run frames until a condition holds, with a time limit, and make the player tough enough that
 * waves cannot end a test early.
 */
using System.Collections.Generic;
using System.Linq;
using dorroVia.renvoVik.game;
using dorroVia.renvoVik.main;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace RenvoVik.Tests
{
  // Play: player control, weapons, weapon select, damage and death, waves, enemies, hazards, powerups.
  public class PlayTests : GameTest
  {
    /// <summary>
    /// Maps 0–360 to signed degrees: 355 becomes −5, 5 stays 5, and 180 stays 180.
    /// </summary>
    internal static float Signed(float angle) { return angle > 180 ? angle - 360 : angle; }

    /// <summary>
    /// The ship mesh's local y rotation is its bank; the touch test expects it above 5 while moving
    /// right and below −5 while moving left.
    /// </summary>
    static float Tilt(ShipView ship) { return Signed(ship.shipModel.tiltSettings.shipMesh.localRotation.eulerAngles.y); }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so pooled objects that have been despawned
    /// drop out of the list.
    /// </summary>
    internal static List<T> All<T>() where T : Object { return Object.FindObjectsOfType<T>().ToList(); }

    internal static List<string> Squadrons() { return All<SquadronView>().Select(s => s.name).ToList(); }

    // Runs frames (and `each` after every one) until `done`; fails after `seconds`.
    internal static void RunUntil(System.Func<bool> done, float seconds = 10, System.Action each = null)
    {
      // `done` is checked before each frame and `each` runs after each frame. The limit counts the
      // time already run: with the default 10 s, the 500th check fails if `done` is still false.
      for (int i = 0; !done(); i++)
      {
        Assert.True(i * 0.02f < seconds, "timed out");
        Run(0.02f);
        each?.Invoke();
      }
    }

    // The player's spawn shield is down and it survives whatever the waves throw at it.
    static void ToughPlayer()
    {
      // Raising the maximum by 100 and then repairing 100 leaves the hull about 100 above its
      // normal full value; the 1.6 s run outlasts the spawn shield.
      Player.Model.hullSettings.HitpointsUpgrade += 100;
      Player.Repair(100);
      Run(1.6f);
    }

    [Fact]
    public void TouchMovesTheShipThereTiltingItAndItFires()
    {
      StartGame();
      var ship = Player;
      // Screen point (600, 500) maps to (3, −1.75) in the movable area, and the ship stops 1 unit
      // above it, at (3, −0.75).
      Do("touch 600 500"); // the movable area at (3, -1.75); the ship goes 1 above it
      Run(0.3f);
      Assert.True(Tilt(ship) > 5);
      Run(1.5f);
      Assert.Equal(3, ship.transform.position.x, 1);
      Assert.Equal(-0.75f, ship.transform.position.y, 1);
      // On arrival the tilt returns to within ±1°.
      Assert.InRange(Tilt(ship), -1, 1);
      Do("touch 120 500");
      Run(0.3f);
      Assert.True(Tilt(ship) < -5);
      Assert.Contains(All<ProjectileBulletView>(), b => b.name.StartsWith("VulcanBullet") && b.transform.position.y > 0);
    }

    [Fact]
    public void GunCyclesWarmupFireCooloffThenReloadsWithMuzzleRotationAndSound()
    {
      StartGame();
      FromMain<OptionsModel>().sfxVolume = 0.4f;
      Player.SetTier(1);
      Player.StartFire();
      var gun = Player.shipModel.ActiveWeapon.Tier.Weapons[0]; // GunL: ping-pong around 5 degrees
      var muzzle = gun.GetComponentInChildren<MuzzleView>();
      var tweens = new Dictionary<string, Component> { ["Warmup"] = muzzle.tweenWarmup, ["Fire"] = muzzle.tweenFire, ["Cooloff"] = muzzle.tweenCooloff };
      var trace = new List<string>();
      var angles = new HashSet<float>();
      // 200 frames is 4 s; `trace` records each change of weapon state, and each state's tween
      // object must be active while that state lasts.
      for (int i = 0; i < 200; i++)
      {
        Run(0.02f);
        var state = gun.ActiveState.GetType().Name.Replace("WeaponState", "");
        if (trace.LastOrDefault() != state) trace.Add(state);
        if (tweens.ContainsKey(state)) Assert.True(tweens[state].gameObject.activeSelf, state);
        angles.Add(Signed(gun.transform.localRotation.eulerAngles.z));
      }
      // Twenty warmup, fire and cooloff cycles come before the reload.
      Assert.StartsWith("Ready " + string.Concat(Enumerable.Repeat("Warmup Fire Cooloff ", 20)) + "Reload Warmup", string.Join(" ", trace));
      // The gun sways within 15° of its 5° start angle; the extra 0.01 allows for rounding.
      Assert.All(angles, a => Assert.InRange(a, 5 - 15.01f, 5 + 15.01f));
      Assert.True(angles.Min() < 0 && angles.Max() > 10); // it sweeps to both sides of its start angle
      var sound = gun.fireSound.GetComponent<AudioSource>();
      Assert.True(sound.isPlaying);
      // The fire sound's volume takes the SFX option set at the start.
      Assert.Equal(0.4f, sound.volume);
    }

    [Fact]
    public void WeaponListSwitchesToPhotonAndAWeaponPowerupUpgradesVulcanOnTheHud()
    {
      StartGame();
      Do("press WeaponList SetActive true", "press WeaponList SelectPhoton true");
      Run(0.3f);
      Assert.Equal("Photon", Player.shipModel.ActiveWeapon.name);
      Assert.NotEmpty(All<LaserBulletView>());
      Assert.Contains("text Vulcan: 0", Do("look"));
      var p = Player.transform.position;
      Spawn<PowerupView>("VulcanPowerup", p.x, p.y);
      Run(0.1f);
      Assert.Equal("Vulcan", Player.shipModel.ActiveWeapon.name);
      // Picking up the Vulcan powerup while Photon is selected switches back to Vulcan and raises
      // its tier from 0 to 1, and the HUD shows this.
      Assert.Equal(1, Player.shipModel.ActiveWeapon.TierId);
      Assert.Contains("text Vulcan: 1", Do("look"));
    }

    [Fact]
    public void ADestroyedCruiserSignalsReturnsToItsPoolExplodesAndDropsLoot()
    {
      StartGame();
      var destroyed = new List<SpaceObjectModel>();
      FromGame<SpaceObjectDestroyedSignal>().AddListener(destroyed.Add);
      var cruiser = Spawn<EnemyShipView>("Cruiser", 3, 2);
      Run(1.1f); // past its spawn shield
      // 29 points leave the cruiser alive and the 30th destroys it; the damage comes after its 1 s
      // spawn shield is down.
      cruiser.Damage(29);
      Assert.True(cruiser.Alive);
      cruiser.Damage(1);
      // The destroyed signal fires exactly once, with the cruiser's model, and the cruiser goes
      // back to its pool (inactive).
      Assert.Equal(new[] { cruiser.Model }, destroyed);
      Assert.False(cruiser.gameObject.activeSelf);
      Assert.Contains(All<ExplosionView>(), e => e.name.StartsWith("CruiserExplosion"));
      var loot = Assert.Single(All<PowerupView>());
      // The loot drops at the cruiser's x.
      Assert.Equal(3, loot.transform.position.x, 3);
    }

    [Fact]
    public void SquadronsRunInTurnAndClearingAllMainWavesWinsTheLevel()
    {
      StartGame();
      ToughPlayer();
      var wavesLeft = new List<int>();
      FromGame<AllWavesClearedSignal>().AddListener(() => wavesLeft.Add(All<Wave>().Count));
      Assert.Equal(new[] { "Scouts(Clone)", "Gate(Clone)" }, Squadrons());
      // Raiders are not among the squadrons in the first 3 s.
      Run(3);
      Assert.DoesNotContain("Raiders(Clone)", Squadrons());
      var seen = new List<string>();
      // Sixteen seconds in half-second steps; clearing all non-player ships every step lets each
      // wave end quickly.
      for (int i = 0; i < 32; i++)
      {
        Run(0.5f);
        seen.AddRange(Squadrons().Except(seen));
        foreach (var ship in All<ShipView>().Where(s => !(s is PlayerShipView))) ship.Despawn();
      }
      Assert.Equal(new[] { "Scouts(Clone)", "Gate(Clone)", "Raiders(Clone)" }, seen);
      // The signal fires once, while a single Wave object is still active.
      Assert.Equal(new[] { 1 }, wavesLeft); // once, as the last wave ends
      Assert.Contains("Level Complete!", Do("look"));
      // After the win the player's weapon stops firing.
      Assert.False(Player.shipModel.ActiveWeapon.isFiring); // out of the player's control
    }

    [Fact]
    public void ScoutsMoveShootFaceThePlayerTurnBackDriftAndDespawn()
    {
      StartGame();
      ToughPlayer();
      var scout = All<EnemyShipView>().First(s => s.shipModel.squadronName == "Scouts(Clone)");
      Assert.True(scout.shipModel.ActiveWeapon.isFiring);
      var states = new List<string>();
      var facing = new List<float>();
      bool turned = false;
      float driftAngle = 0;
      var turnAt = Vector2.zero;
      RunUntil(() => !scout.gameObject.activeSelf, 10, () =>
      {
        var state = scout.GetComponentsInChildren<ShipStateView>().Select(s => s.name).FirstOrDefault();
        if (state != null && states.LastOrDefault() != state) states.Add(state);
        // The target is recorded at the first pause after Move, which is where the Bezier path
        // ends.
        if (state == "Pause" && states.Count == 2 && facing.Count == 0) turnAt = scout.shipModel.TargetPosition;
        if (state == "Drift" && driftAngle == 0) driftAngle = scout.transform.eulerAngles.z;
        if (state != "Pause") return;
        facing.Add(Vector2.Angle(scout.transform.up, Player.transform.position - scout.transform.position));
        var pause = (PauseShipStateModel)scout.GetComponentInChildren<PauseShipStateView>().Model;
        if (pause.waitFor != PauseShipStateModel.WaitForType.RotationFinished || turned) return;
        turned = true;
        // Resetting the rotation during a pause that waits for its rotation forces the scout to
        // turn back; at some point it must face the player within 2°.
        scout.transform.rotation = Quaternion.identity; // turned away: this pause lasts until it has turned back
      });
      Assert.Equal(new[] { "Move", "Pause", "Drift" }, states);
      Assert.True(Vector2.Distance(new Vector2(-1.5f, 4), turnAt) < 0.2f); // the end of its Bezier path
      Assert.Contains(facing, a => a < 2);
      // Drift starts at 180°, facing down, so the scout ends below y = 0 before it despawns.
      Assert.Equal(180, driftAngle, 1);
      Assert.True(scout.transform.position.y < 0);
      // With every other enemy despawned, the pooled scout is reused until it reappears at the
      // Raiders' spawn point.
      RunUntil(() => scout.gameObject.activeSelf, 5, () => All<EnemyShipView>().ForEach(s => { if (s != scout) s.Despawn(); }));
      Assert.True(Vector2.Distance(new Vector2(2.5f, 9), scout.transform.position) < 0.2f); // the Raiders' spawner has it anew
    }

    [Fact]
    public void RaidersFaceTheirPathSpinLeftStopShootingCallTheEscortAndDespawnAtTheExit()
    {
      StartGame();
      ToughPlayer();
      RunUntil(() => Squadrons().Contains("Raiders(Clone)"), 5, () => All<EnemyShipView>().ForEach(s => s.Despawn()));
      Run(0.6f);
      // The raider is the enemy with no squadron name.
      var raider = All<EnemyShipView>().First(s => s.shipModel.squadronName == null);
      Run(1);
      var velocity = raider.shipModel.TargetPosition - (Vector2)raider.transform.position;
      // While moving, it faces within 10° of its direction toward the target.
      Assert.True(Vector2.Angle(raider.transform.up, velocity) < 10);
      RunUntil(() => raider.GetComponentInChildren<PauseShipStateView>() != null);
      var z = raider.transform.eulerAngles.z;
      Run(0.5f);
      // During its pause it turns 45° in 0.5 s and tilts left.
      Assert.Equal(45, Signed(raider.transform.eulerAngles.z - z), 1);
      Assert.Equal(Direction.Left, raider.shipModel.tiltSettings.TiltDirection);
      Run(1.2f);
      Assert.False(raider.shipModel.ActiveWeapon.isFiring);
      Assert.Contains("Escort(Clone)", Squadrons());
      Run(0.5f);
      Assert.False(raider.gameObject.activeSelf);
      Assert.Contains(All<EnemyShipView>(), s => s.name.StartsWith("Cruiser"));
    }

    [Fact]
    public void ShieldStatesTurnTheShieldOnAndOff()
    {
      StartGame();
      var scouts = Find<SquadronView>().GetComponentsInChildren<ShieldShipStateModelView>(true).Select(v => v.Model).ToList();
      var fighter = Spawn<EnemyShipView>("Fighter", 3, 2);
      Run(1.1f); // its spawn shield is down
      Assert.False(fighter.shield.activeSelf);
      // The first shield state model switches the shield on and the second switches it off,
      // applied directly without running frames.
      fighter.SetState(scouts[0]);
      Assert.True(fighter.shield.activeSelf);
      fighter.SetState(scouts[1]);
      Assert.False(fighter.shield.activeSelf);
    }

    [Fact]
    public void RammingHurtsBoth()
    {
      StartGame();
      var damage = new List<(SpaceObjectModel, float)>();
      // The damage is recorded as the sum of the signal's last two arguments.
      FromGame<SpaceObjectDamagedSignal>().AddListener((m, s, h) => damage.Add((m, s + h)));
      var fighter = Spawn<EnemyShipView>("Fighter", 3, -5);
      Run(2.1f); // both spawn shields down
      fighter.Move(Player.transform.position);
      Run(0.5f);
      // Ramming costs the player 3 points and the fighter 10, which destroys it.
      Assert.Contains((Player.Model, 3f), damage);
      Assert.Contains((fighter.Model, 10f), damage);
      Assert.False(fighter.gameObject.activeSelf);
    }

    [Fact]
    public void AnAsteroidFliesOnItsImpulseHitsThePlayerForItsHitPointsAndSplits()
    {
      StartGame();
      Run(1.1f);
      var damage = new List<(SpaceObjectModel, float)>();
      FromGame<SpaceObjectDamagedSignal>().AddListener((m, s, h) => damage.Add((m, s + h)));
      var split = new List<Vector3>();
      FromGame<SpaceObjectSpawnedSignal>().AddListener(m => { if (m.View.name.StartsWith("SmallAsteroid")) split.Add(m.View.transform.position); });
      var p = Player.transform.position;
      // Angle 90 turns the asteroid's up vector toward −x, so it flies left along the player's
      // row.
      var asteroid = Spawn<AsteroidView>("Asteroid", p.x + 4, p.y, 90); // heading left, at the player
      Run(0.5f);
      // 0.5 s at 1 to 2 units a second covers 0.5 to 1 unit; the bounds are widened by 0.01.
      Assert.InRange(p.x + 4 - asteroid.transform.position.x, 0.49f, 1.01f); // 1 to 2 units a second
      Assert.Equal(p.y, asteroid.transform.position.y, 3);
      Run(3);
      Assert.Contains((Player.Model, 4f), damage);
      // The hit splits the asteroid into two small asteroids that spawn within 1.3 units of the
      // player.
      Assert.Equal(2, split.Count(x => Vector2.Distance(x, p) < 1.3f)); // where it hit
    }

    [Fact]
    public void AWormHoleDamagesThePlayerPerSecondOnlyWhileItIsInside()
    {
      StartGame();
      Run(1.6f); // the player's spawn shield is down
      var drain = new List<float>();
      // Events below 0.1 are counted as the worm hole's drain, which keeps them apart from larger
      // hits.
      FromGame<SpaceObjectDamagedSignal>().AddListener((m, s, h) => { if (m == Player.Model && s + h < 0.1f) drain.Add(s + h); });
      var p = Player.transform.position;
      Spawn<WormHoleView>("WormHole", p.x, p.y, 90);
      Run(1);
      Assert.Equal(2, drain.Sum(), 1); // 2 a second
      Player.Move(new Vector2(-3, 3));
      // After moving out, 0.5 s passes before the count restarts, so drain from the way out is not
      // counted.
      Run(0.5f);
      drain.Clear();
      Run(1);
      Assert.Empty(drain);
    }

    [Fact]
    public void ThePortalIsShieldedWhileEnemiesLive()
    {
      StartGame();
      var portal = Find<PortalView>();
      Run(0.2f);
      Assert.True(portal.shield.activeSelf);
      portal.Damage(5);
      // While shielded the portal keeps all 30 hull points.
      Assert.Equal(30, portal.Model.hullSettings.HitpointsLeft);
      foreach (var s in All<EnemyShipView>()) s.Despawn();
      // Despawning the last enemy drops the shield at once, before any frame runs.
      Assert.False(portal.shield.activeSelf);
      portal.Damage(5);
      Assert.Equal(25, portal.Model.hullSettings.HitpointsLeft);
    }

    [Fact]
    public void TheSpawnerAreaSpawnsItsObjectsByChanceAlongItsWidth()
    {
      StartGame();
      var spawned = new List<SpaceObjectModel>();
      // Only objects spawned at y = 10, the area's spawn line, are counted.
      FromGame<SpaceObjectSpawnedSignal>().AddListener(m => { if (m.View.transform.position.y == 10) spawned.Add(m); });
      var area = Find<SpawnerAreaView>();
      // With chance 1, all three object types appear within 0.6 s, each with an x between −4 and
      // 4.
      area.objects.ForEach(x => x.chance = 1);
      Run(0.6f);
      Assert.Equal(new[] { "Asteroid", "Mine", "WormHole" }, spawned.Select(m => m.SpaceObjectType.ToString()).Distinct().OrderBy(x => x));
      Assert.All(spawned, m => Assert.InRange(m.View.transform.position.x, -4, 4));
      area.objects.ForEach(x => x.chance = 0);
      spawned.Clear();
      Run(2);
      Assert.Empty(spawned);
    }

    [Fact]
    public void ARepairPowerupSizedByItsRandomAmountRepairsWithSoundTooltipAndCount()
    {
      StartGame();
      FromMain<OptionsModel>().sfxVolume = 0.7f;
      Run(1.6f);
      // 10 damage takes the 5 shield points and 5 of the 10 hull points, so even the largest
      // repair of 5 fits.
      Player.Damage(10);
      var manager = FromGame<PowerupManagerView>();
      var repair = Spawn<RepairPowerupView>("RepairPowerup", 3, 3);
      Assert.Equal(1, manager.numberOfRepairPowerups);
      var amount = ((RepairPowerupModel)repair.Model).repairAmount;
      Assert.InRange(amount, 2, 5);
      // The scale grows linearly from 0.5 at amount 2 to 1 at amount 5: for example, 3.5 gives t =
      // 0.5 and a scale of 0.75.
      Assert.Equal(Mathf.Lerp(0.5f, 1, (amount - 2) / 3), repair.transform.localScale.x, 4);
      var hp = Player.Model.hullSettings.HitpointsLeft;
      repair.transform.position = Player.transform.position;
      Run(0.04f);
      // The counter drops when the powerup is picked up.
      Assert.Equal(0, manager.numberOfRepairPowerups);
      Assert.Equal(hp + amount, Player.Model.hullSettings.HitpointsLeft, 4);
      var sound = Player.powerupSounds.Find(x => x.name == "Repair").GetComponent<AudioSource>();
      Assert.True(sound.isPlaying);
      Assert.Equal(0.7f, sound.volume);
      var tooltip = Find<PowerupTooltipView>();
      Assert.Contains(tooltip.name + ": REPAIR", Do("look"));
      var at = Camera.main.WorldToScreenPoint(repair.transform.position);
      // The tooltip appears within 5 pixels of the pickup's screen position.
      Assert.True(Vector2.Distance(at, tooltip.GetComponent<RectTransform>().position) < 5);
    }

    [Fact]
    public void ShieldAndHullUpgradesRaiseTheirMaximaWithTheirSounds()
    {
      StartGame();
      var hull = Player.Model.hullSettings;
      var p = Player.transform.position;
      Spawn<PowerupView>("ShieldUpgradePowerup", p.x, p.y);
      Spawn<PowerupView>("HullUpgradePowerup", p.x, p.y);
      Run(0.04f);
      // The shield goes from 5 to 7 and the hull from 10 to 12.
      Assert.Equal(7, hull.ShieldsMax);
      Assert.Equal(12, hull.HitpointsMax);
      // The hull upgrade also fills the hull to its new maximum.
      Assert.Equal(12, hull.HitpointsLeft);
      Assert.All(Player.powerupSounds.Where(x => x.name.EndsWith("Upgrade")), x => Assert.True(x.GetComponent<AudioSource>().isPlaying));
    }
  }
}
