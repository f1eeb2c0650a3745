/*
 * Base for game state views, each paired with its own state model type, with the game manager,
 * game model and player model injected.
 */
using dorroVia.renvoVik.main;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace dorroVia.renvoVik.game
{
  public abstract class GameStateView : LateView
  {
    public Signal<GameStateModel> stateTransitionSignal = new Signal<GameStateModel>();

    public abstract GameStateModel Model { get; set; }

    [Inject]
    public GameManagerView gameManager { get; set; }
    [Inject]
    public GameModel gameModel { get; set; }
    [Inject]
    public PlayerModel playerModel { get; set; }

    protected override void Awake()
    {
      base.Awake();
      // Runs in Awake, before OnEnable, where derived states use their injected members.
      Init(true);
    }

    protected virtual void Update()
    {
    }
  }
}
