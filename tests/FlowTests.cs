/*
 * End-to-end flow tests that drive the whole game through GameTest's helpers. Each test starts the
 * app or a game, presses HUD and menu buttons through the host's command lines and advances the
 * engine clock. It then checks the HUD and menu text, which state objects are active, the time
 * scale, saved player data and analytics events. The small static helpers here only read the live
 * scene, so the tests share nothing beyond what GameTest resets between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dorroVia.renvoVik.game;
using dorroVia.renvoVik.hud;
using dorroVia.renvoVik.main;
using UnityEngine;
using Xunit;

namespace RenvoVik.Tests
{
  public class FlowTests : GameTest
  {
    /// <summary>
    /// An empty string means no menu is shown, because the text is read only while the menu panel
    /// is active; tests compare against "" to check that a menu closed.
    /// </summary>
    static string Menu() { return Find<MenuView>().panel.activeSelf ? Find<MenuView>().text.text : ""; }

    // The HUD's score as `look` shows it.
    static string Score() { return Do("look").Split('\n').Single(l => l.StartsWith("text Score: ")).Substring(12); }

    /// <summary>
    /// GameObject.Find returns only active objects, so this is true only while the named object
    /// exists and is active.
    /// </summary>
    static bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>
    /// HUD elements that track a world object are placed at this point, so tests compare their
    /// positions with it exactly.
    /// </summary>
    static Vector3 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    // Degrees between two rotations.
    static float Turn(Quaternion a, Quaternion b)
    {
      var d = Quaternion.Inverse(a) * b;
      // The angle is 2·atan2(|xyz|, |w|) of the relative rotation, converted to degrees; taking
      // |w| keeps the result in 0–180. Example: a 90° turn about z gives d = (0, 0, 0.707, 0.707),
      // atan2 gives 45°, and doubling gives 90.
      return (float)(2 * Math.Atan2(new Vector3(d.x, d.y, d.z).magnitude, Math.Abs(d.w)) * 180 / Math.PI);
    }

    [Fact]
    public void KillsAddTheirScoreToTheHudAndFloatItAtTheKill()
    {
      StartGame();
      // The default spawn angle of 180 faces it down, towards the player below, so the player's
      // own fire destroys it within 2.5 s.
      Spawn<EnemyShipView>("Fighter", 0, -1); // in the player's line of fire
      Run(2.5f);
      Assert.Equal("SCORE: 100", Score());
      Spawn<AsteroidView>("Asteroid", 4, 0).Die();
      var portal = Find<PortalView>();
      portal.Die();
      // 1150 − 100 leaves 1050 for the asteroid and the portal; the floating "1000" belongs to the
      // portal, so the asteroid is worth 50.
      Assert.Equal("SCORE: 1150", Score());
      var floating = UnityEngine.Object.FindObjectsOfType<FloatingScoreView>().Single(f => f.GetComponent<UnityEngine.UI.Text>().text == "1000");
      // No frame has run since the kill, so the floating score must still sit exactly at the
      // portal's screen position.
      Assert.Equal(OnScreen(portal.transform.position), floating.transform.position);
    }

    [Fact]
    public void PauseShowsThePauseMenuAndResumeRunsAgain()
    {
      StartGame();
      Do("press Hud Pause");
      Assert.True(Active("PauseGameState"));
      Assert.Equal(0, Time.timeScale);
      Assert.Equal("PAUSED", Menu());
      Do("press Menu Resume");
      Assert.True(Active("GameRunningState"));
      Assert.Equal(1, Time.timeScale);
      Assert.Equal("", Menu());
    }

    [Fact]
    public void PauseFreezesMovementTimersAndSpawnsUntilResumed()
    {
      StartGame();
      Run(2);
      var fighter = Spawn<EnemyShipView>("Fighter", 3, 0); // shielded for 1 s by a coroutine
      Do("press Hud Pause");
      var frozen = Do("look");
      // The 1 s shield must still be up after 3 s of running while paused, and the whole `look`
      // output must be unchanged, so movement, spawns and the shield coroutine all stop at time
      // scale 0.
      Run(3);
      Assert.Equal(frozen, Do("look"));
      Assert.True(fighter.shield.activeSelf);
      Do("press Menu Resume");
      Run(1.1f);
      Assert.False(fighter.shield.activeSelf);
      Assert.NotEqual(frozen, Do("look"));
    }

    [Fact]
    public void PlayerDestroyedEndsInDefeatAfterTwoSecondsThenTimeStops()
    {
      StartGame();
      Player.Die();
      // Defeat comes 2 s after the player dies, so at 1.9 s the running state is still active and
      // at 2.1 s it is not.
      Run(1.9f);
      Assert.True(Active("GameRunningState"));
      Run(0.2f);
      Assert.True(Active("GameOverState"));
      // For another 2 s the game-over state keeps time running with no menu; only then does time
      // stop and the defeat menu appear.
      Assert.Equal(1, Time.timeScale);
      Assert.Equal("", Menu());
      Run(2);
      Assert.Equal(0, Time.timeScale);
      Assert.Equal("Level Failed!\nSCORE: 0\nTIME: 0:02\nREPLAY POSSIBLE", Menu());
      // A defeat uses up the continue, and the saved game written to PlayerPrefs must already
      // record that.
      Assert.False(FromMain<PlayerModel>().canContinue);
      Assert.Equal("Event Game/defeat/Level 1", AndroidGoogleAnalytics.Instance.sent.Last());
      Assert.Contains("<canContinue>false</canContinue>", PlayerPrefs.GetString("GooglePlaySavedGame.renvoVik"));
    }

    [Fact]
    public void VictoryUnlocksTheNextLevelThenWrapsToLevelOneWithTheNextDifficulty()
    {
      StartGame();
      var player = FromMain<PlayerModel>();
      FromGame<ScoreManagerView>().AddScore(100);
      // The 2.1 s wait covers the 2 s delay before the victory menu; the score of 100 carries over
      // into level 2.
      Do("press Hud SkipWin", "wait 2.1");
      Assert.Equal("Level 2", player.currentLevel);
      Assert.Equal("skipped\nSCORE: 100\nTIME: 0:00\nVICTORY", Menu());
      Assert.Equal("SCORE: 100", Score());
      Do("press Menu NextLevel", "wait 0.5");
      FromGame<ScoreManagerView>().AddScore(50);
      Do("press Hud SkipWin", "wait 2.1");
      // Winning level 2 wraps back to Level 1 and raises both difficulty values to 1; the score is
      // then reset.
      Assert.Equal(("Level 1", 1, 1), (player.currentLevel, player.maxDifficulty, player.currentDifficulty));
      Assert.EndsWith("VICTORY\nALL LEVELS CLEARED\nNEW DIFFICULTY UNLOCKED", Menu());
      Assert.Equal("SCORE: 0", Score()); // a new run starts from zero
      Assert.Equal("Event Game/victory/Level 1", AndroidGoogleAnalytics.Instance.sent.Last());
    }

    [Fact]
    public void DefeatWithAContinueReplaysTheLevelWithoutOneGoesBackToLevelOne()
    {
      StartApp();
      var player = FromMain<PlayerModel>();
      // The level is set before Play is pressed, so the game starts on Level 2.
      player.currentLevel = "Level 2";
      Do("press Menu Play", "wait 0.5", "press Hud SkipLose", "wait 2.1");
      Assert.Equal(("Level 2", false), (player.currentLevel, player.canContinue));
      Assert.EndsWith("REPLAY POSSIBLE", Menu());
      Do("press Menu Replay", "wait 0.5");
      Assert.True(Active("Level 2"));
      FromGame<ScoreManagerView>().AddScore(100);
      Do("press Hud SkipLose", "wait 2.1");
      // A second defeat, with no continue left, sends the player back to Level 1 and gives the
      // continue back; the menu then has no replay line.
      Assert.Equal(("Level 1", true), (player.currentLevel, player.canContinue));
      Assert.Equal("skipped\nSCORE: 100\nTIME: 0:00", Menu());
      Assert.Equal("SCORE: 0", Score());
    }

    [Fact]
    public void NextLevelAndReplayRestartTheGameSceneAndExitReturnsToTheMenu()
    {
      StartGame();
      var first = Find<GameRoot>();
      Do("press Hud SkipWin", "wait 2.1", "press Menu NextLevel", "wait 0.5");
      var second = Find<GameRoot>();
      Assert.NotSame(first, second);
      // Only one GameRoot may exist after a restart: the old game scene must be gone, not kept
      // next to the new one.
      Assert.Single(UnityEngine.Object.FindObjectsOfType<GameRoot>());
      Assert.True(Active("Level 2") && !Active("Level 1"));
      Assert.NotNull(Player);
      Assert.Equal(1, Time.timeScale);
      Do("press Hud Pause", "press Menu Replay", "wait 0.5");
      Assert.NotSame(second, Find<GameRoot>());
      Assert.True(Active("Level 2") && Active("GameRunningState"));
      Do("press Menu Exit", "wait 0.1");
      Assert.Null(Find<GameRoot>());
      // Exiting must leave no space objects behind, not even pooled ones still active.
      Assert.Empty(UnityEngine.Object.FindObjectsOfType<SpaceObjectView>());
      Assert.Equal("RENVOVIK", Menu());
    }

    [Fact]
    public void HudComesAndGoesWithThePlayerAndItsBarsFlashOnDamage()
    {
      StartGame();
      var panel = GameObject.Find("HudPanel").transform;
      Assert.Equal(3, panel.childCount);
      var bar = Find<HealthbarView>();
      var player = Player;
      Run(2); // past the spawn invulnerability
      // The shield bar at 0.6 after 2 damage means a 5-point shield (3/5).
      player.Damage(2);
      Run(0.1f);
      Assert.Equal(0.6f, bar.fillShield.GetComponent<RectTransform>().anchorMax.x, 3);
      Assert.True(bar.fillShield.GetComponent<dorroVia.Common.TweenImageColor>().IsPlaying);
      Assert.False(bar.fillHealth.GetComponent<dorroVia.Common.TweenImageColor>().IsPlaying);
      player.Damage(5);
      Run(0.1f);
      // The next 5 damage takes the last 3 shield points and 2 hull points, so the health bar at
      // 0.8 means a 10-point hull (8/10). Only the bar that lost points flashes.
      Assert.Equal(0.8f, bar.fillHealth.GetComponent<RectTransform>().anchorMax.x, 3);
      Assert.True(bar.fillHealth.GetComponent<dorroVia.Common.TweenImageColor>().IsPlaying);
      player.Die();
      Run(0.1f);
      Assert.Equal(0, panel.childCount);
    }

    [Fact]
    public void EnemyHealthBarsFollowBigEnemiesAndGoWithThem()
    {
      StartGame();
      // The count taken before spawning serves as the baseline; afterwards the cruiser adds one
      // bar and the fighter adds none.
      int bars = UnityEngine.Object.FindObjectsOfType<HealthbarEnemyView>().Length; // the level's portal has one
      var cruiser = Spawn<EnemyShipView>("Cruiser", 2, 2);
      Spawn<EnemyShipView>("Fighter", -2, 2);
      cruiser.Move(new Vector2(-3, 0));
      Run(1);
      var all = UnityEngine.Object.FindObjectsOfType<HealthbarEnemyView>();
      Assert.Equal(bars + 1, all.Length);
      Assert.Contains(all, b => b.transform.position.Equals(OnScreen(cruiser.transform.position)));
      cruiser.Die();
      // No frame runs after the kill, so the bar must go at the moment the cruiser dies.
      Assert.Equal(bars, UnityEngine.Object.FindObjectsOfType<HealthbarEnemyView>().Length);
    }

    [Fact]
    public void WeaponPanelFollowsThePlayerAndMenusDarkenTheHud()
    {
      StartGame();
      FromGame<ShowWeaponPanelSignal>().Dispatch(true);
      Do("touch 540 640", "wait 1");
      Assert.Equal(OnScreen(Player.Model.Position), Find<WeaponPanelView>().transform.position);
      Assert.False(Active("Darken") || Active("Fps"));
      Do("press Hud Pause");
      Assert.True(Active("Darken"));
      Assert.False(Active("WeaponList"));
      // Set while paused, the FPS option shows up only after Resume.
      FromMain<OptionsModel>().showFps = 1;
      Do("press Menu Resume");
      Assert.False(Active("Darken"));
      Assert.True(Active("Fps"));
    }

    [Fact]
    public void BackgroundCameraDriftsTurnsWithThePlayerAndShakesOnExplosions()
    {
      StartGame();
      Player.StopFire(); // no kills, no other explosions
      var camera = Find<SpaceCameraView>();
      var view = camera.transform;
      // A drift speed of −10 should turn the view by about 10° in one second, checked within
      // ±0.5°.
      camera.driftSpeed = -10;
      var start = view.localRotation;
      Run(1);
      Assert.InRange(Turn(start, view.localRotation), 9.5f, 10.5f);
      camera.driftSpeed = 0;
      start = view.localRotation;
      Do("touch 540 640", "wait 1"); // the player moves about 6.4 units
      Assert.InRange(Turn(start, view.localRotation), 0.4f, 0.9f);
      start = view.localRotation;
      Spawn<EnemyShipView>("Fighter", 3, 3).Die();
      Run(0.2f);
      Assert.True(Turn(start, view.localRotation) > 1);
      Run(1.2f);
      // The shake has settled back to the rotation held before the explosion within 1.4 s.
      Assert.True(Turn(start, view.localRotation) < 0.01f);
    }

    [Fact]
    public void ExplosionThrowsFragmentsThatBurstAfterTheirLifetimeThenGoesBackToItsPool()
    {
      StartGame();
      Player.StopFire();
      // Stopping fire and waiting 1 s removes the bullets still in flight, so the only explosions
      // are the one under test.
      Run(1); // its bullets in flight are gone: no other hit explosions
      float shake = 0;
      FromGame<ExplosionSignal>().AddListener(s => shake += s);
      Spawn<EnemyShipView>("Fighter", 2, 0).Die();
      var explosion = UnityEngine.Object.FindObjectsOfType<ExplosionView>().Single();
      Assert.Equal(1, shake);
      Assert.True(explosion.GetComponentInChildren<ParticleSystem>().isPlaying);
      var fragments = UnityEngine.Object.FindObjectsOfType<ExplosionPart>();
      Assert.Equal(2, fragments.Length);
      Assert.All(fragments, f => Assert.InRange(f.GetComponent<Rigidbody2D>().velocity.magnitude, 10, 20));
      var bursts = new HashSet<Vector3>();
      // 45 frames of 0.02 s is 0.9 s, long enough for both fragments to reach the end of their
      // lifetime; their bursts are collected by position.
      for (int i = 0; i < 45; i++)
      {
        Run(0.02f);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TimedDestroyView>().Where(t => t.name.StartsWith("HitExplosion")))
          bursts.Add(t.transform.position);
      }
      Assert.Empty(UnityEngine.Object.FindObjectsOfType<ExplosionPart>());
      Assert.Equal(2, bursts.Count);
      // Each burst lies more than 2.5 units from the kill at (2, 0), so the fragments really flew
      // before bursting.
      Assert.All(bursts, p => Assert.True(Vector3.Distance(p, new Vector3(2, 0, 0)) > 2.5f));
      Run(1);
      Assert.False(explosion.gameObject.activeSelf);
      Spawn<EnemyShipView>("Fighter", -2, 0).Die();
      // The second kill reuses the deactivated explosion object from its pool instead of creating
      // another.
      Assert.Same(explosion, UnityEngine.Object.FindObjectsOfType<ExplosionView>().Single());
    }
  }
}
