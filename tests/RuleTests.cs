/*
 * These tests drive the running game to check its combat rules. They cover how shields and hull
 * split damage and recharge, difficulty scaling, loot caps, pooled hazards, weapon warmup, the
 * vulcan, rocket, laser, nova and mine behaviour, and squadron lifetimes. Most tests call
 * StartGame or StartAndWatchDamage first, advance time with Run or RunUntil, and assert on models,
 * signals and active objects. Damage checks read the shared damage list, which fills in signal
 * order. ClearSpace isolates one behaviour by removing every other ship and stopping new spawns.
 */
using System.Collections.Generic;
using System.Linq;
using dorroVia.renvoVik.game;
using dorroVia.renvoVik.main;
using UnityEngine;
using Xunit;
using static RenvoVik.Tests.PlayTests;

namespace RenvoVik.Tests
{
  // The rules the play rests on: damage, loot, weapon states, bullets, squadrons.
  public class RuleTests : GameTest
  {
    /// <summary>
    /// Each test gets a fresh list, because xUnit creates a new class instance per test. Each entry
    /// holds the damaged model and the amounts taken off its shields and its hull in one hit.
    /// </summary>
    readonly List<(SpaceObjectModel model, float shields, float hull)> damage = new List<(SpaceObjectModel, float, float)>();

    void StartAndWatchDamage()
    {
      StartGame();
      // The listener is added after StartGame, so only damage dealt during the test itself is
      // recorded.
      FromGame<SpaceObjectDamagedSignal>().AddListener((m, s, h) => damage.Add((m, s, h)));
    }

    /// <summary>
    /// This sums the shield and hull parts of every hit on that object, in the order the hits
    /// landed. For example, a recorded (4, 0) and (6, 2) give 4 and 8.
    /// </summary>
    IEnumerable<float> DamageTo(SpaceObjectView so) { return damage.Where(d => d.model == so.Model).Select(d => d.shields + d.hull); }

    // Only the player stays in space, and no hazards come.
    static void ClearSpace()
    {
      // Emptying the spawner's list before despawning keeps new objects from replacing the removed
      // ones.
      Find<SpawnerAreaView>().objects.Clear();
      foreach (var so in All<SpaceObjectView>().Where(s => !(s is PlayerShipView))) so.Despawn();
    }

    [Fact]
    public void ShieldsTakeDamageFirstAndRechargeOnlyAfterTheDelaySinceTheLastHit()
    {
      StartAndWatchDamage();
      var cruiser = Spawn<EnemyShipView>("Cruiser", 3, 2);
      var hull = cruiser.Model.hullSettings;
      // The wait lets the spawn shield drop; while it is up, hits are ignored (see the next test).
      Run(1.1f);
      cruiser.Damage(4);
      cruiser.Damage(8);
      // The first hit of 4 comes only off the shields. The second hit of 8 finds 6 shield points
      // left and spills 2 into the hull, so the shields started at 10.
      Assert.Equal(new[] { (4f, 0f), (6f, 2f) }, damage.Where(d => d.model == cruiser.Model).Select(d => (d.shields, d.hull)));
      // The hull starting at 20 minus the 2 that spilled over leaves 18.
      Assert.Equal((0f, 18f), (hull.ShieldsLeft, hull.HitpointsLeft));
      // At 1.9 s after the last hit, recharge has not started yet.
      Run(1.9f);
      Assert.Equal(0, hull.ShieldsLeft);
      Run(0.5f);
      // By 2.4 s it has begun, so the delay ends somewhere between 1.9 and 2.4 s.
      Assert.InRange(hull.ShieldsLeft, 0.2f, 0.6f);
      // Even a tiny hit restarts the delay, so the shields stay frozen for the next 1.9 s.
      cruiser.Damage(0.1f);
      var left = hull.ShieldsLeft;
      Run(1.9f);
      Assert.Equal(left, hull.ShieldsLeft);
    }

    [Fact]
    public void DamageToThePlayerGrowsWithDifficultyButNotToEnemies()
    {
      StartAndWatchDamage();
      FromMain<GameModel>().Difficulty = 3;
      var cruiser = Spawn<EnemyShipView>("Cruiser", 3, 2);
      Run(1.6f);
      // Clearing drops any events from setup, so each Single call below sees exactly one hit.
      damage.Clear();
      Player.Damage(2);
      cruiser.Damage(2);
      // At difficulty 3, a hit of 2 on the player becomes 2.6, compared to four decimal places.
      Assert.Equal(2 * 1.3f, DamageTo(Player).Single(), 4);
      Assert.Equal(2, DamageTo(cruiser).Single());
    }

    [Fact]
    public void ShieldedShipsAndPowerupsTakeNoDamage()
    {
      StartAndWatchDamage();
      var cruiser = Spawn<EnemyShipView>("Cruiser", 3, 2);
      cruiser.Damage(5); // its spawn shield is up
      Run(1.1f);
      cruiser.EnableShields(true);
      cruiser.Damage(5);
      var powerup = Spawn<PowerupView>("HullUpgradePowerup", -4, 8);
      powerup.Damage(5);
      // None of the three blocked hits (spawn shield, enabled shields, powerup) raised a damaged
      // signal.
      Assert.Empty(damage);
      cruiser.EnableShields(false);
      cruiser.Damage(5);
      Assert.Equal(5, DamageTo(cruiser).Single());
    }

    [Fact]
    public void AtMostOneWeaponAndOneRepairPowerupAreAliveAtATime()
    {
      StartGame();
      var manager = FromGame<PowerupManagerView>();
      var weapon = Spawn<PowerupView>("VulcanPowerup", -4, 8);
      Spawn<PowerupView>("RepairPowerup", -4, 8);
      // Twenty fighter kills would normally drop many powerups, so this tests that the caps hold.
      for (int i = 0; i < 20; i++) Spawn<EnemyShipView>("Fighter", 3, 0).Die();
      Spawn<EnemyShipView>("Cruiser", 3, 0).Die(); // its rockets powerup is a weapon too
      Assert.Equal((1, 1), (manager.numberOfWeaponPowerups, manager.numberOfRepairPowerups));
      Assert.Single(All<WeaponPowerupView>());
      Assert.Single(All<RepairPowerupView>());
      // Exactly one shield or hull upgrade exists after all those kills.
      Assert.Single(All<PowerupView>(), p => p is ShieldUpgradePowerupView || p is HullUpgradePowerupView);
      weapon.Despawn();
      // Despawning the weapon powerup lowers the counter, so the next kills can drop a weapon
      // again.
      Assert.Equal(0, manager.numberOfWeaponPowerups);
      for (int i = 0; i < 20; i++) Spawn<EnemyShipView>("Fighter", 3, 0).Die();
      Assert.Single(All<WeaponPowerupView>());
    }

    [Fact]
    public void AHazardTakenBackEarlyLivesItsWholeDurationWhenItsPoolHandsItOutAgain()
    {
      StartGame();
      ClearSpace();
      var mine = Spawn<MineView>("Mine", -4, 9, 0);
      mine.GetComponent<TimedDestroyView>().duration = 3;
      Run(2);
      mine.Despawn();
      // The despawned mine returns from the pool as the same object.
      Assert.Same(mine, Spawn<MineView>("Mine", -4, 9, 0));
      Run(2.5f);
      // If the old timer had kept running, the 3 s duration would have ended 1 s after the
      // respawn.
      Assert.True(mine.gameObject.activeSelf);
      Run(0.6f);
      // At 3.1 s after the respawn, the full duration has passed.
      Assert.False(mine.gameObject.activeSelf);
    }

    [Fact]
    public void AWarmupStoppedAndRestartedFiresOnlyAFullWarmupAfterTheRestart()
    {
      StartGame();
      var fighter = Spawn<EnemyShipView>("Fighter", 3, 2);
      var gun = fighter.shipModel.ActiveWeapon.Tier.Weapons[0]; // warmup 0.2 s
      // A short cooloff makes the gun return quickly, so the restart test measures only the
      // warmup.
      gun.model.cooloffTime = 0.02f;
      fighter.StartFire();
      RunUntil(() => gun.ActiveState is WarmupWeaponState);
      Run(0.1f);
      fighter.StopFire();
      Assert.IsType<CooloffWeaponState>(gun.ActiveState);
      fighter.StartFire();
      Run(0.2f); // the first warmup would have ended by now
      // The restart began at 0.1 s: 0.02 s of cooloff plus 0.2 s of warmup ends after 0.22 s, so
      // the gun is still warming up at 0.2 s.
      Assert.IsType<WarmupWeaponState>(gun.ActiveState);
      Run(0.1f);
      // At 0.3 s the gun is past 0.22 s and firing.
      Assert.IsType<FireWeaponState>(gun.ActiveState);
    }

    [Fact]
    public void VulcanBulletsDespawnAtTheBorderAndHitTheFirstShipInLine()
    {
      StartAndWatchDamage();
      ClearSpace();
      float top = 0;
      // 75 steps of 0.02 s sample 1.5 s of the player's vulcan fire.
      for (int i = 0; i < 75; i++)
      {
        Run(0.02f);
        foreach (var b in All<ProjectileBulletView>().Where(b => b.name.StartsWith("VulcanBullet"))) top = Mathf.Max(top, b.transform.position.y);
        Assert.True(top < 11.5f);
      }
      // The bullets got past y 10 but never reached 11.5, so they despawn in that band.
      Assert.True(top > 10);
      var fighter = Spawn<EnemyShipView>("Fighter", 0, 0);
      var hits = new List<float>();
      // The damage is captured at the first destroyed signal only, before any later hits could add
      // to it.
      FromGame<SpaceObjectDestroyedSignal>().AddListener(m => { if (m == fighter.Model && hits.Count == 0) hits.AddRange(DamageTo(fighter)); });
      Run(1.5f);
      Assert.Equal(new[] { 1f, 1, 1 }, hits); // destroyed by the third hit
    }

    [Fact]
    public void RocketsTrackOnlyATargetInsideTheirAngleAndFireShrapnelUntilTheyCoolOff()
    {
      StartGame();
      Run(0.1f);
      ClearSpace();
      var p = Player.transform.position;
      var inside = Spawn<EnemyShipView>("Fighter", p.x + 2, p.y + 5); // about 25 degrees off the rockets' course
      Spawn<EnemyShipView>("Fighter", p.x - 4, p.y + 1.5f); // about 75 degrees off
      var rockets = Player.shipModel.Weapons.Find(w => w.name == "Rockets");
      // Activating the weapon alone leaves Tier null; UpgradeWeapon below is what arms it.
      rockets.gameObject.SetActive(true); // not collected yet: it wakes with no tier
      Assert.Null(rockets.Tier);
      Player.UpgradeWeapon("Rockets");
      Run(0.7f);
      var rocket = All<ProjectileBulletView>().First(b => b.name.StartsWith("Rocket"));
      // The fighter off to the side was ignored as a target.
      Assert.Same(inside.Model, rocket.Target);
      Assert.Contains(All<ProjectileBulletView>(), b => b.name.StartsWith("Shrapnel"));
      rocket.SetState(rocket.CooloffState);
      // Forcing the cooloff state stops the shrapnel sub-weapon.
      Assert.False(rocket.subWeapons[0].isFiring);
    }

    [Fact]
    public void TheLaserTicksDamageOnTheFirstEnemyInLineWithinItsLengthAndFadesInAndOut()
    {
      StartAndWatchDamage();
      // Stopping the default weapon keeps its hits out of the damage list, so only the laser
      // counts.
      Player.StopFire();
      var near = Spawn<EnemyShipView>("Cruiser", 0, -1);
      // The far cruiser sits in line behind the near one, so the beam must stop at the first ship.
      var far = Spawn<EnemyShipView>("Cruiser", 0, 2);
      Run(1.1f);
      var times = new List<float>();
      FromGame<SpaceObjectDamagedSignal>().AddListener((m, s, h) => { if (m == near.Model) times.Add(Time.time); });
      Do("press WeaponList SetActive true", "press WeaponList SelectPhoton true");
      LaserBulletView laser = null;
      // The one-second limit fails the test if selecting the weapon never produces a beam.
      RunUntil(() => (laser = All<LaserBulletView>().FirstOrDefault()) != null, 1);
      var alpha = new List<float> { laser.Alpha };
      // Alpha is recorded on every step until the beam deactivates, with a two-second limit.
      RunUntil(() => !laser.gameObject.activeSelf, 2, () => alpha.Add(laser.Alpha));
      Assert.True(alpha[0] < 0.5f);
      Assert.Contains(1f, alpha);
      Assert.True(alpha.Last() < 0.2f);
      Assert.Equal(new[] { 1f, 1, 1 }, DamageTo(near));
      Assert.Empty(DamageTo(far));
      // Consecutive hits on the near cruiser are more than 0.1 s apart.
      Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), dt => Assert.True(dt > 0.1f));
      ClearSpace();
      var beyond = Spawn<EnemyShipView>("Cruiser", 0, Player.transform.position.y + 13.5f); // past the beam's 12 units
      damage.Clear(); // it may be `near` again, from the pool
      Run(2.5f);
      Assert.Empty(DamageTo(beyond));
    }

    [Fact]
    public void ANovaDamagesOnlyTheOtherSideInItsRadiusWhenItEnds()
    {
      StartAndWatchDamage();
      var p = Player.transform.position;
      var bomber = Spawn<EnemyShipView>("Bomber", p.x + 1.5f, p.y + 1.5f);
      var fighter = Spawn<EnemyShipView>("Fighter", p.x + 2.5f, p.y);
      Run(1.6f);
      bomber.StartFire();
      // The bomber fires only when told to, so the nova's timing starts from its appearance here.
      RunUntil(() => All<NovaBulletView>().Count > 0, 2);
      Run(0.6f);
      // At 0.6 s after the nova appears, its 4-point damage has not landed yet; by 1.0 s it has.
      Assert.DoesNotContain(4f, DamageTo(Player));
      Run(0.4f);
      Assert.Contains(4f, DamageTo(Player));
      // The fighter and bomber are on the nova's own side, so neither takes damage.
      Assert.Empty(DamageTo(fighter));
      Assert.Empty(DamageTo(bomber));
    }

    [Fact]
    public void AMineOnThePlayerBlastsItAndOtherMinesButNotEnemies()
    {
      StartAndWatchDamage();
      var p = Player.transform.position;
      var fighter = Spawn<EnemyShipView>("Fighter", p.x - 1.5f, p.y + 1);
      Run(1.6f);
      var other = Spawn<MineView>("Mine", p.x + 2, p.y, 0);
      // This mine is spawned right on the player, so it triggers at once.
      Spawn<MineView>("Mine", p.x, p.y, 0);
      Run(0.04f);
      // The blast chain resolves within a 0.04 s step.
      Assert.Equal(new[] { 1f, 4, 4 }, DamageTo(Player)); // contact, its blast, the other mine's blast
      // The other mine, 2 units away, was caught in the blast and is gone.
      Assert.False(other.gameObject.activeSelf);
      Assert.Empty(DamageTo(fighter));
    }

    [Fact]
    public void ScoutsSpawnOnTheirScheduleAndTheirSquadronEndsOnlyWhenAllThreeAreGone()
    {
      StartGame();
      var start = FromGame<GameManagerView>().roundStartTime;
      var times = new List<float>();
      var fresh = new List<EnemyShipView>();
      var scouts = new List<EnemyShipView>();
      FromGame<SpaceObjectSpawnedSignal>().AddListener(m =>
      {
        // Only ships spawned at x -2.5 are counted as scouts.
        if (m.View.transform.position.x != -2.5f) return;
        // Times are measured from roundStartTime, on the same real-time clock.
        times.Add(Time.realtimeSinceStartup - start);
        fresh.Add((EnemyShipView)m.View);
      });
      // Spawning at x 3 keeps this fighter out of the scout list.
      Spawn<EnemyShipView>("Fighter", 3, 2).Despawn(); // not one of theirs
      // 160 steps of 0.02 s cover 3.2 s.
      for (int i = 0; i < 160; i++)
      {
        Run(0.02f);
        // Each new scout is checked on the step it appeared, and then moved to scouts.
        foreach (var ship in fresh)
        {
          Assert.Equal(180, ship.transform.eulerAngles.z, 3);
          Assert.True(ship.shipModel.ActiveWeapon.isFiring);
          Assert.NotNull(ship.GetComponentInChildren<MovingShipStateView>());
        }
        scouts.AddRange(fresh);
        fresh.Clear();
      }
      Assert.Equal(3, times.Count);
      // The three scouts appear at about 0.55 s, then roughly every 0.85 s.
      Assert.InRange(times[0], 0.5f, 0.6f);
      Assert.InRange(times[1] - times[0], 0.8f, 0.9f);
      Assert.InRange(times[2] - times[1], 0.8f, 0.9f);
      foreach (var ship in scouts)
      {
        // The squadron is still listed before each despawn, including the last one.
        Assert.Contains("Scouts(Clone)", Squadrons());
        ship.Despawn();
        Run(0.02f);
      }
      Assert.DoesNotContain("Scouts(Clone)", Squadrons());
      // Ending the scouts brings in the raiders.
      Assert.Contains("Raiders(Clone)", Squadrons());
    }

    [Fact]
    public void ATimerSquadronOutlivesItsShipsAndEndsOnItsTimer()
    {
      StartGame();
      // The extra hitpoints keep the player alive through the long run.
      Player.Model.hullSettings.HitpointsUpgrade += 100;
      Player.Repair(100);
      // Space is cleared on every step while waiting, with a five-second limit.
      RunUntil(() => Squadrons().Contains("Raiders(Clone)"), 5, ClearSpace);
      Run(3);
      ClearSpace(); // both raiders are out and gone
      Run(8.5f);
      // By 11.5 s the ships are gone but the squadron remains; by 12.1 s its timer has ended it.
      Assert.Contains("Raiders(Clone)", Squadrons());
      Run(0.6f);
      Assert.DoesNotContain("Raiders(Clone)", Squadrons());
    }
  }
}
