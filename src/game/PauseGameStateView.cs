/*
 * Pause state: freezes game time, shows the pause menu on entry and returns to the running state
 * when resume is signalled.
 */
using dorroVia.renvoVik.main;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class PauseGameStateView : GameStateView
  {
    [SerializeField]
    private PauseGameStateModel _model;
    public override GameStateModel Model { get { return _model; } set { _model = (PauseGameStateModel)value; } }

    [Inject]
    public ResumeGameSignal resumeGameSignal { get; set; }
    [Inject]
    public ShowMenuSignal showMenuSignal { get; set; }

    protected override void Awake()
    {
      base.Awake();

      // Subscribed from Awake to OnDestroy, so the listener stays attached while the view is
      // disabled.
      resumeGameSignal.AddListener(onResumeGame);
    }

    private void OnEnable()
    {
      // With timeScale 0, deltaTime-driven updates and scaled waits halt until the running state
      // sets it back to 1.
      Time.timeScale = 0;
      showMenuSignal.Dispatch(new PauseMenuModel());
    }

    protected override void OnDestroy()
    {
      resumeGameSignal.RemoveListener(onResumeGame);

      base.OnDestroy();
    }

    private void onResumeGame()
    {
      gameManager.SetState(new GameRunningStateModel());
    }
  }
}
