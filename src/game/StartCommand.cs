/*
 * Starts play from the injected player model. It copies the chosen difficulty into the game model,
 * starts the chosen level and then sets the game manager's start state.
 */
using dorroVia.renvoVik.main;
using strange.extensions.command.impl;

namespace dorroVia.renvoVik.game
{
  public class StartCommand : Command
  {
    [Inject]
    public GameModel gameModel { get; set; }
    [Inject]
    public PlayerModel playerModel { get; set; }
    [Inject]
    public LevelManagerView levelManager { get; set; }
    [Inject]
    public GameManagerView gameManager { get; set; }

    public override void Execute()
    {
      gameModel.Difficulty = playerModel.currentDifficulty;
      levelManager.StartLevel(playerModel.currentLevel);
      gameManager.SetState(new StartGameStateModel());
    }
  }
}
