/*
 * These tests cover services that outlive a game round: progress saved and reloaded across a
 * restart, progress replaced from the social service's loads, options kept in PlayerPrefs, and
 * analytics sent to the plugin and the log. They also cover the rewarded-ad callbacks. Restart
 * checks that no engine exceptions occurred, then rebuilds the app on the same prefs file, so
 * FromMain returns new model instances.
 */
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using dorroVia.renvoVik.main;
using dorroVia.renvoVik.main.ads;
using dorroVia.renvoVik.main.analytics;
using dorroVia.renvoVik.main.social;
using UnityEngine;
using Xunit;

namespace RenvoVik.Tests
{
  public class ServiceTests : GameTest
  {
    // Quits and starts the application again on the same PlayerPrefs file.
    static void Restart()
    {
      // Exceptions are asserted before the reset, because the reset would otherwise hide them.
      Assert.Empty(Engine.Exceptions);
      Engine.Reset();
      PlayerPrefs.path = PlayerPrefs.path; // read back from the file
      StartApp();
    }

    [Fact]
    public void SavedProgressIsLoadedOnTheNextStart()
    {
      StartApp();
      var saved = FromMain<PlayerModel>();
      saved.currentLevel = "Level 2";
      saved.maxDifficulty = 2;
      saved.currentDifficulty = 1;
      FromMain<SaveGameSignal>().Dispatch();
      Restart();
      var loaded = FromMain<PlayerModel>();
      // A different instance shows the values came from storage and not from memory.
      Assert.NotSame(saved, loaded);
      Assert.Equal(("Level 2", 2, 1), (loaded.currentLevel, loaded.maxDifficulty, loaded.currentDifficulty));
    }

    [Fact]
    public void LoadedXmlReplacesProgressButEmptyOrFailedLoadsAreIgnored()
    {
      StartApp();
      var model = FromMain<PlayerModel>();
      var social = FromMain<ISocialService>();
      model.currentLevel = "Level 2";
      social.Load(); // nothing saved yet
      // A blank payload, even one reported as successful, and a failed load must both leave the
      // model untouched.
      social.GameLoadedSignal.Dispatch(true, " \n ");
      social.GameLoadedSignal.Dispatch(false, "<broken");
      Assert.Equal("Level 2", model.currentLevel);
      FromMain<SaveGameSignal>().Dispatch();
      model.currentLevel = "Level 1";
      model.maxDifficulty = 3;
      social.Load();
      // maxDifficulty returns to its saved value of 0 along with the level, so the load replaces
      // the values changed after saving.
      Assert.Equal(("Level 2", 0), (model.currentLevel, model.maxDifficulty));
    }

    [Fact]
    public void OptionsAreSavedAndLoadedThroughPlayerPrefs()
    {
      StartApp();
      var options = FromMain<OptionsModel>();
      // These are the defaults on a fresh prefs file.
      Assert.Equal((1f, 1f, 5, 0), (options.musicVolume, options.sfxVolume, options.qualityLevel, options.showFps));
      options.musicVolume = 0.25f;
      options.sfxVolume = 0.5f;
      options.qualityLevel = 2;
      options.showFps = 1;
      options.Save();
      Restart();
      var loaded = FromMain<OptionsModel>();
      Assert.Equal((0.25f, 0.5f, 2, 1), (loaded.musicVolume, loaded.sfxVolume, loaded.qualityLevel, loaded.showFps));
      // Turning showFps on makes the Fps object appear once a game is running.
      Do("press Menu Play", "wait 0.5");
      Assert.NotNull(GameObject.Find("Fps"));
    }

    [Fact]
    public void AnalyticsReachThePluginAndTheLogUnlessLoggingIsOff()
    {
      StartApp();
      var analytics = FromMain<IAnalytics>();
      var sent = AndroidGoogleAnalytics.Instance.sent;
      // StartApp has already sent its own events, so only those sent after this count are
      // compared.
      int before = sent.Count;
      var logs = new List<string>();
      FromMain<LogSignal>().AddListener(m => logs.Add(m.Log));
      analytics.StartSession();
      analytics.LogEvent("Game", "victory", "Level 2");
      analytics.LogScreen("Menu");
      Assert.Equal(new[] { "StartTracking", "Event Game/victory/Level 2", "View Menu" }, sent.Skip(before));
      Assert.Equal(3, logs.Count);
      Assert.Contains("Level 2", logs[1]);
      ((ANPGoogleAnalytics)analytics).logging = false;
      analytics.StartSession();
      analytics.LogEvent("Game", "defeat", "Level 1");
      analytics.LogScreen("Game");
      Assert.Equal(before + 3, sent.Count);
      // With logging off, neither the plugin nor the log receives anything more.
      Assert.Equal(3, logs.Count);
    }

    // Shows a rewarded ad; the result is "complete", the cancel message, or null while undecided.
    static string[] ShowAd()
    {
      // A one-slot array lets the callbacks write a result that the caller reads after this method
      // returns.
      var result = new string[1];
      FromMain<IAdService>().ShowRewwardAd(() => result[0] = "complete", m => result[0] = m);
      return result;
    }

    [Fact]
    public void RewardedAdCompletesWhenNoAdCanLoad()
    {
      StartApp();
      // With no video loaded, the service reports completion at once.
      Assert.Equal("complete", ShowAd()[0]);
    }

    [Fact]
    public void RewardedAdPaysOnlyWhenWatchedToTheEnd()
    {
      StartApp();
      // This flag makes the ad plugin report a loaded video, so the display path is taken.
      Chartboost.rewardedVideoLoaded = true;
      int displayed = 0, hidden = 0;
      FromMain<AdDisplayedSignal>().AddListener(() => displayed++);
      FromMain<AdHiddenSignal>().AddListener(() => hidden++);
      var watched = ShowAd();
      Chartboost.RaiseDidDisplayRewardedVideo(CBLocation.Default);
      Assert.Null(watched[0]); // still showing
      Chartboost.RaiseDidCompleteRewardedVideo(CBLocation.Default, 1);
      Chartboost.RaiseDidCloseRewardedVideo(CBLocation.Default);
      Assert.Equal("complete", watched[0]);
      // Each shown ad raises one displayed signal and one hidden signal.
      Assert.Equal((1, 1), (displayed, hidden));
      var closed = ShowAd();
      Chartboost.RaiseDidDisplayRewardedVideo(CBLocation.Default);
      Chartboost.RaiseDidCloseRewardedVideo(CBLocation.Default);
      // The static flag is reset, so later tests start with no video loaded.
      Chartboost.rewardedVideoLoaded = false;
      Assert.Equal("Sorry, you have to watch entire ad. :(", closed[0]);
    }
  }
}
