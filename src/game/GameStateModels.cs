/*
 * Serializable data for the game's states. Only the game-over state holds data: whether it was a
 * victory and the text to show.
 */
using System;

namespace dorroVia.renvoVik.game {
  [Serializable]
  public abstract class GameStateModel {
  }

  [Serializable]
  public class StartGameStateModel : GameStateModel {
  }

  [Serializable]
  public class GameRunningStateModel : GameStateModel {
  }

  [Serializable]
  public class PauseGameStateModel : GameStateModel {
  }

  [Serializable]
  public class GameOverGameStateModel : GameStateModel {
    public bool victory;
    public string gameOverText;
  }
}
