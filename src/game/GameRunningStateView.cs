/*
 * Active while a round is played. It restores normal time, adds score for destroyed enemies,
 * asteroids and portals, and moves the game manager to game over or pause in answer to signals.
 * Listeners live from Awake to OnDestroy, so they stay attached while this state is disabled.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class GameRunningStateView : GameStateView
  {
    [SerializeField]
    private GameRunningStateModel _model;
    public override GameStateModel Model { get { return _model; } set { _model = (GameRunningStateModel)value; } }

    [Inject]
    public ScoreManagerView scoreManager { get; set; }

    [Inject]
    public SpaceObjectDestroyedSignal spaceObjectDestroyedSignal { get; set; }
    [Inject]
    public ShipReachedGoalSignal shipReachedGoalSignal { get; set; }
    [Inject]
    public PauseGameSignal pauseGameSignal { get; set; }
    [Inject]
    public AllWavesClearedSignal allWavesClearedSignal { get; set; }

    protected override void Awake()
    {
      base.Awake();

      spaceObjectDestroyedSignal.AddListener(onSpaceObjectDestroyed);
      shipReachedGoalSignal.AddListener(onShipReachedGoal);
      pauseGameSignal.AddListener(onPauseGame);
    }

    private void OnEnable()
    {
      // Restores normal time on entry, undoing the 0 set by the pause state.
      Time.timeScale = 1;
    }

    private void OnDisable()
    {
    }

    protected override void OnDestroy()
    {
      spaceObjectDestroyedSignal.RemoveListener(onSpaceObjectDestroyed);
      shipReachedGoalSignal.RemoveListener(onShipReachedGoal);
      pauseGameSignal.RemoveListener(onPauseGame);

      base.OnDestroy();
    }

    private void onSpaceObjectDestroyed(SpaceObjectModel soModel)
    {
      // Only these three types score. A destroyed Player instead ends the round after a 2 second
      // wait, counted in scaled time on a coroutine owned by this view.
      if (soModel.SpaceObjectType == SpaceObjectTypeEnum.Enemy || soModel.SpaceObjectType == SpaceObjectTypeEnum.Asteroid || soModel.SpaceObjectType == SpaceObjectTypeEnum.Portal)
      {
        scoreManager.AddScore(soModel.score);
      }
      else if (soModel.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        // Player died - end the game after a short delay
        StartCoroutine(gameManager.SetState(new GameOverGameStateModel { victory = false, gameOverText = "Level Failed!" }, 2f));
      }
    }

    private void onShipReachedGoal(GoalShipStateModel goalModel)
    {
      // The goal supplies its own game-over model, so the outcome and text come from it.
      gameManager.SetState(goalModel.gameOverModel);
    }

    private void onPauseGame()
    {
      // A fresh model is enough, because SetState selects the view by model type.
      gameManager.SetState(new PauseGameStateModel());
    }
  }
}
