using strange.extensions.signal.impl;

namespace dorroVia.renvoVik.main.social.events
{
  // success, message
  public class ConnectedSignal : Signal<bool, string>
  {
  }

  // success, message
  public class GameSavedSignal : Signal<bool, string>
  {
  }

  // success, saved data
  public class GameLoadedSignal : Signal<bool, string>
  {
  }
}
