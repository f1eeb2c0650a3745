/*
 * Social service contract: connect, leaderboards and string save data, with results reported
 * through the three signals.
 */
using dorroVia.renvoVik.main.social.events;

namespace dorroVia.renvoVik.main.social
{
  public interface ISocialService
  {
    ConnectedSignal ConnectedSignal { get; }
    GameSavedSignal GameSavedSignal { get; }
    GameLoadedSignal GameLoadedSignal { get; }

    void Connect();
    void LoadLeaderboards();
    void Load();
    void Save(string data);
  }
}
