/*
 * Runs the application's top-level state machine, with starting, menu and game states. Init waits
 * until the first frame has ended. FinishInit then subscribes to the start, exit, replay,
 * next-level and social-connected signals and enters the starting state. That state opens an
 * analytics session, connects the social service and moves straight to the menu. The menu state
 * shows the background, sets time scale to 1 and opens the start menu. The game state loads the
 * game scene additively and closes menus, and when it ends it destroys the GameRoot's GameObject.
 */
namespace dorroVia.renvoVik.main
{
  using System.Collections.Generic;
  using analytics;
  using dorroVia.renvoVik.intro;
  using social;
  using strange.extensions.command.api;
  using strange.extensions.command.impl;
  using strange.extensions.dispatcher.eventdispatcher.api;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using strange.extensions.signal.impl;
  using UnityEngine;
  using System.Collections;

  public class ApplicationManagerView : StateContextView
  {
    [Inject]
    public ShowMenuSignal showMenuSignal { get; set; }

    [Inject]
    public StartGameSignal startGameSignal { get; set; }

    [Inject]
    public ExitGameSignal exitGameSignal { get; set; }

    [Inject]
    public ReplayGameSignal replayGameSignal { get; set; }

    [Inject]
    public NextLevelSignal nextLevelSignal { get; set; }

    [Inject]
    public PlayerModel playerModel { get; set; }

    [Inject]
    public LogSignal logSignal { get; set; }

    [Inject]
    public ISocialService social { get; set; }

    [Inject]
    public IAnalytics analytics { get; set; }

    public GameObject background;

    private StartingApplicationState startState = new StartingApplicationState();
    private MenuApplicationState menuState = new MenuApplicationState();
    private GameApplicationState gameState = new GameApplicationState();

    protected override void Start()
    {
      base.Start();
      StartCoroutine(init());
    }

    IEnumerator init()
    {
      // Init runs only after the first frame has finished.
      yield return new WaitForEndOfFrame();
      Init(true);
    }

    protected override void FinishInit(bool init)
    {
      base.FinishInit(init);
      startGameSignal.AddListener(StartGame);
      exitGameSignal.AddListener(ExitGame);
      replayGameSignal.AddListener(Restart);
      // Replay and next level share Restart, which re-enters the same game state and so loads
      // "game_add" again.
      nextLevelSignal.AddListener(Restart);
      this.social.ConnectedSignal.AddListener(OnConnected);
      SetState(startState);
      // This plain string becomes a white LogModel through the implicit conversion.
      logSignal.Dispatch("AppManager: Finish Init.");
    }

    protected override void OnDestroy()
    {
      startGameSignal.RemoveListener(StartGame);
      exitGameSignal.RemoveListener(ExitGame);
      replayGameSignal.RemoveListener(Restart);
      nextLevelSignal.RemoveListener(Restart);
      this.social.ConnectedSignal.RemoveListener(OnConnected);
      base.OnDestroy();
    }

    private void StartGame()
    {
      SetState(gameState);
    }

    private void ExitGame()
    {
      SetState(menuState);
    }

    private void Restart()
    {
      StartCoroutine(RestartCoroutine());
    }

    IEnumerator RestartCoroutine()
    {
      // allow application manager to call stop() on game handlers and views...
      yield return new WaitForEndOfFrame();
      // The machine goes to no state, then waits another frame, so tearing down the old game and
      // loading the new one happen in separate frames.
      SetState(null);
      yield return new WaitForEndOfFrame();

      SetState(gameState);
    }

    private void OnConnected(bool success, string message)
    {
      if (success)
      {
        // Leaderboards load only after a successful connection; a failed connection is ignored
        // here.
        this.social.LoadLeaderboards();
      }
    }

    private abstract class ApplicationState : State
    {
      protected ApplicationManagerView _view;

      public override IStateContext Context
      {
        get
        {
          return _view;
        }
        set
        {
          _view = (ApplicationManagerView)value;
        }
      }

      public override void Start()
      {
        // Entry and exit are logged with the state's type name, which object's ToString returns by
        // default.
        Debug.Log("Application state START: " + this.ToString());
      }

      public override void End()
      {
        Debug.Log("Application state END: " + this.ToString());
      }
    }

    private class StartingApplicationState : ApplicationState
    {
      public override void Start()
      {
        base.Start();
        this._view.analytics.StartSession();
        this._view.social.Connect();

        // With zero delay, the menu follows startup at once.
        this.Transition(this._view.menuState, 0f);
      }
    }

    private class MenuApplicationState : ApplicationState
    {
      public override void Start()
      {
        base.Start();
        _view.background.SetActive(true);
        Time.timeScale = 1;
        _view.showMenuSignal.Dispatch(new StartMenuModel());
      }

      public override void End()
      {
        _view.background.SetActive(false);
        base.End();
      }
    }

    private class GameApplicationState : ApplicationState
    {
      public override void Start()
      {
        base.Start();
        // An additive load keeps this manager's scene loaded alongside the game.
        Application.LoadLevelAdditive("game_add");
        _view.showMenuSignal.Dispatch(null);
      }

      public override void End()
      {
        // Finds the game scene's root by type and destroys the GameObject that holds it.
        var gameView = FindObjectOfType(typeof(game.GameRoot)) as game.GameRoot;
        Destroy(gameView.gameObject);
        base.End();
      }
    }
  }
}
