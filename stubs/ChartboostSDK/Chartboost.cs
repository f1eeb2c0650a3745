// Stand-in for the Chartboost SDK (ChartboostSDK): plain replacement, no ad network is reached; not Chartboost's code.
using System;

namespace ChartboostSDK;

public enum CBImpressionError { Internal, NoAdFound }

public class CBLocation {
  public static readonly CBLocation Default = new CBLocation("Default");
  private readonly string _name;

  private CBLocation(string name) { _name = name; }

  public override string ToString() => _name;
}

// didDismiss/didClick are raised by no one: no ad is ever shown here.
#pragma warning disable CS0067
public static class Chartboost {
  public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
  public static event Action<CBLocation> didDismissRewardedVideo;
  public static event Action<CBLocation> didCloseRewardedVideo;
  public static event Action<CBLocation> didClickRewardedVideo;
  public static event Action<CBLocation, int> didCompleteRewardedVideo;
  public static event Action<CBLocation> didDisplayRewardedVideo;

  // No ad network is reached here: a request fails to load, unless a test's own call says an ad has loaded;
  // then the ad's display/complete/close come only from that test's Raise calls.
  public static bool rewardedVideoLoaded;

  public static void showRewardedVideo(CBLocation location) {
    if (!rewardedVideoLoaded) didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
  }

  public static void RaiseDidDisplayRewardedVideo(CBLocation location) => didDisplayRewardedVideo?.Invoke(location);

  public static void RaiseDidCompleteRewardedVideo(CBLocation location, int reward) => didCompleteRewardedVideo?.Invoke(location, reward);

  public static void RaiseDidCloseRewardedVideo(CBLocation location) => didCloseRewardedVideo?.Invoke(location);
}
