/*
 * Entry state that resets the score, records the start time and passes straight to the running
 * state when enabled.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class StartGameStateView : GameStateView
  {
    [SerializeField]
    private StartGameStateModel _model;
    public override GameStateModel Model { get { return _model; } set { _model = (StartGameStateModel)value; } }

    [Inject]
    public ScoreManagerView scoreManager { get; set; }

    private void OnEnable()
    {
      scoreManager.Reset();

      // Unscaled real time, matching the round end time recorded by the game-over state.
      gameManager.roundStartTime = Time.realtimeSinceStartup;
      gameManager.SetState(new GameRunningStateModel());
    }
  }
}
