/*
 * These tests check the app's start path: the logo scene handing over to the menu, the intro
 * ship's shake staying within its limit, the application's first session and menu, and Play
 * starting level one with a full-health player.
 */
using System.Linq;
using dorroVia.renvoVik.game;
using dorroVia.renvoVik.intro;
using dorroVia.renvoVik.logo;
using dorroVia.renvoVik.main;
using UnityEngine;
using Xunit;

namespace RenvoVik.Tests
{
  public class StartTests : GameTest
  {
    [Fact]
    public void LogoShowsThenFadesThenLoadsTheMenuScene()
    {
      Load("logo");
      // At 3.9 s the logo is still shown; by 4.1 s its scene has been replaced by the main scene.
      Run(3.9f);
      Assert.NotNull(Find<LogoRoot>());
      Run(0.2f);
      Assert.Null(Find<LogoRoot>());
      Assert.NotNull(Find<MainRoot>());
    }

    [Fact]
    public void IntroShipShakesWithinItsAmount()
    {
      Load("intro");
      var ship = Find<ShipShake>().transform;
      var seen = Enumerable.Range(0, 20).Select(i => { Run(0.02f); return ship.localPosition; }).ToList();
      // More than 10 distinct positions out of 20 samples show that the ship really moves.
      Assert.True(seen.Distinct().Count() > 10);
      // The small tolerance allows for float rounding at the 0.2 limit.
      Assert.All(seen, p => Assert.True(p.magnitude <= 0.2f + 1e-4f));
    }

    [Fact]
    public void ApplicationStartsSessionConnectsAndShowsTheStartMenu()
    {
      StartApp();
      Assert.Contains("StartTracking", AndroidGoogleAnalytics.Instance.sent);
      Assert.True(Find<ApplicationManagerView>().background.activeSelf);
      Assert.Equal(1, Time.timeScale);
      Assert.Contains("RENVOVIK", Do("look"));
      // The same instance on both calls shows that the model is shared.
      Assert.Same(FromMain<PlayerModel>(), FromMain<PlayerModel>());
    }

    [Fact]
    public void PlayLoadsTheGameStartsLevelOneAndSpawnsThePlayer()
    {
      StartGame();
      Assert.False(Find<MenuView>().panel.activeSelf);
      Assert.True(GameObject.Find("GameRunningState").activeSelf);
      Assert.True(GameObject.Find("Level 1").activeSelf);
      // The player starts with a full hull.
      Assert.Equal(Player.Model.hullSettings.HitpointsMax, Player.Model.hullSettings.HitpointsLeft);
      Assert.True(FromGame<GameManagerView>().roundStartTime > 0);
    }
  }
}
