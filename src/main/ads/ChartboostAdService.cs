/*
 * Exposes Chartboost rewarded videos through IAdService. ShowRewwardAd stores the caller's two
 * callbacks, clears the watched flag and asks the SDK to show an ad. SDK events later decide which
 * callback runs. A completion event marks the ad as watched. On close, onComplete runs if the ad
 * was watched and onCanceled runs with a message if not, then both callbacks are cleared. A load
 * failure runs onComplete. Display and close also dispatch the displayed and hidden signals.
 */
namespace dorroVia.renvoVik.main.ads
{
  using System;
  using ChartboostSDK;
  using strange.extensions.mediation.impl;

  public class ChartboostAdService : View, IAdService
  {
    [Inject] public LogSignal logSignal { get; set; }
    [Inject] public AdDisplayedSignal adDisplayedSignal { get; set; }
    [Inject] public AdHiddenSignal adHiddenSignal { get; set; }

    /// <summary>
    /// Set only by the completion event and read at close, so it carries the outcome of the current
    /// request between two SDK callbacks.
    /// </summary>
    private bool _adWatched = false;
    private Action _onComplete = null;
    private Action<string> _onCanceled = null;

    #region MonoBehaviour

    protected override void Awake()
    {
      base.Awake();

      // These are static SDK events, so removing the handlers in OnDestroy stops the SDK from
      // calling a destroyed instance.
      Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
      Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
      Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
      Chartboost.didClickRewardedVideo += didClickRewardedVideo;
      Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
      Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
    }

    protected override void OnDestroy()
    {
      Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
      Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
      Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
      Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
      Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
      Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;

      base.OnDestroy();
    }

    #endregion

    #region Private

    private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
      logSignal.Dispatch(new LogModel(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location), "red"));

      // A failed load is treated like a completed view: onComplete runs, and both callbacks are
      // cleared so a later close cannot run them again.
      if (_onComplete != null)
      {
        _onComplete();
        _onComplete = null;
        _onCanceled = null;
      }
    }

    private void didDismissRewardedVideo(CBLocation location)
    {
      logSignal.Dispatch("didDismissRewardedVideo: " + location);
    }

    private void didCloseRewardedVideo(CBLocation location)
    {
      logSignal.Dispatch("didCloseRewardedVideo: " + location);

      // Example: completion then close runs onComplete. Close with no completion event runs
      // onCanceled.
      if (_adWatched && _onComplete != null) _onComplete();
      if (!_adWatched && _onCanceled != null) _onCanceled("Sorry, you have to watch entire ad. :(");

      _onComplete = null;
      _onCanceled = null;

      // Dispatched on every close, whatever the outcome.
      adHiddenSignal.Dispatch();
    }

    private void didClickRewardedVideo(CBLocation location)
    {
      logSignal.Dispatch("didClickRewardedVideo: " + location);
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
      logSignal.Dispatch(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
      _adWatched = true;
    }

    private void didDisplayRewardedVideo(CBLocation location)
    {
      logSignal.Dispatch("didDisplayRewardedVideo: " + location);
      adDisplayedSignal.Dispatch();
    }

    #endregion

    #region Public

    /// <summary>
    /// Calling this again before the previous ad closes replaces the pending callbacks and resets
    /// the watched flag.
    /// </summary>
    public void ShowRewwardAd(Action onComplete, Action<string> onCanceled)
    {
      _adWatched = false;
      _onComplete = onComplete;
      _onCanceled = onCanceled;
      logSignal.Dispatch("Showing reward ad.");
      Chartboost.showRewardedVideo(CBLocation.Default);
    }

    #endregion
  }
}
