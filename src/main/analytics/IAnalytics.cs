/*
 * Analytics contract: sessions, category/action/label events and screen views.
 */
namespace dorroVia.renvoVik.main.analytics
{
  public interface IAnalytics
  {
    void StartSession();
    void LogEvent(string category, string action, string label);
    void LogScreen(string screen);
  }
}
