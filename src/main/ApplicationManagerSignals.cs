/*
 * Declares the application-level signals: five with no payload, for start, exit, replay, save and
 * next level, and one that carries a LogModel.
 */
namespace dorroVia.renvoVik.main
{
  using dorroVia.renvoVik.intro;
  using strange.extensions.command.api;
  using strange.extensions.command.impl;
  using strange.extensions.dispatcher.eventdispatcher.api;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using strange.extensions.signal.impl;
  using UnityEngine;

  public class StartGameSignal : Signal
  {
  }

  public class ExitGameSignal : Signal
  {
  }

  public class ReplayGameSignal : Signal
  {
  }

  public class SaveGameSignal : Signal
  {
  }

  public class NextLevelSignal : Signal
  {
  }

  /// <summary>
  /// Because of LogModel's implicit conversion, Dispatch also accepts a plain string.
  /// </summary>
  public class LogSignal : Signal<LogModel>
  {
  }
}
