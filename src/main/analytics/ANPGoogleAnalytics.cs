/*
 * Forwards session, event and screen reports to the Android Google Analytics singleton and echoes
 * each report to the log signal.
 */
namespace dorroVia.renvoVik.main.analytics
{
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class ANPGoogleAnalytics : View, IAnalytics
  {
    [Inject] public LogSignal logSignal { get; set; }

    /// <summary>
    /// When false, every method returns before logging or sending, so nothing is tracked and
    /// nothing is logged.
    /// </summary>
    public bool logging = true;

    #region IAnalytics

    public void StartSession()
    {
      if (!logging) return;
      logSignal.Dispatch("GoogleAnalytics: Starting session...");
      AndroidGoogleAnalytics.Instance.StartTracking();
    }

    public void LogEvent(string category, string action, string label)
    {
      if (!logging) return;
      logSignal.Dispatch(string.Format("GoogleAnalytics: logging event. Category: {0}, Action: {1}, Label {2}", category, action, label));
      AndroidGoogleAnalytics.Instance.SendEvent(category, action, label);
    }

    public void LogScreen(string screen)
    {
      if (!logging) return;
      logSignal.Dispatch(string.Format("GoogleAnalytics: logging screen: {0}", screen));
      AndroidGoogleAnalytics.Instance.SendView(screen);
    }

    #endregion
  }
}
