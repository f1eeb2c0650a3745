/*
 * Runs the in-game HUD. When the player ship spawns, it creates each configured element prefab
 * under the panel, stretched to fill it, and it destroys those elements when the player despawns.
 * Menu signals turn a darkening overlay on or off and reapply the FPS setting when menus close.
 * The pause and skip buttons first hide the weapon panel, then dispatch a pause or a goal-reached
 * result marked "skipped".
 */
namespace dorroVia.renvoVik.hud
{
  using System.Collections.Generic;
  using dorroVia.renvoVik.game;
  using dorroVia.renvoVik.main;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class HudView : View
  {
    [Inject]
    public PauseGameSignal pauseGameSignal { get; set; }

    [Inject]
    public SpaceObjectSpawnedSignal spaceObjectSpawnedSignal { get; set; }

    [Inject]
    public SpaceObjectDespawnedSignal spaceObjectDespawnedSignal { get; set; }

    [Inject]
    public ShowMenuSignal showMenuSignal { get; set; }

    [Inject]
    public OptionsModel optionsModel { get; set; }

    [Inject]
    public ShipReachedGoalSignal shipReachedGoalSignal { get; set; }

    [Inject]
    public ShowWeaponPanelSignal showWeaponPanelSignal { get; set; }

    public GameObject hudPanel;
    public List<GameObject> hudElementPrefabs;
    public GameObject darken;
    public GameObject fps;

    /// <summary>
    /// Stays null until the first player spawn, and is replaced by an empty list after each
    /// despawn.
    /// </summary>
    private List<GameObject> _hudElements;

    protected override void Awake()
    {
      base.Awake();
    }

    protected override void Start()
    {
      base.Start();
      spaceObjectSpawnedSignal.AddListener(onSpaceObjectSpawned);
      spaceObjectDespawnedSignal.AddListener(onSpaceObjectDespawned);
      showMenuSignal.AddListener(onShowMenu);
      fps.SetActive(optionsModel.showFps == 1);
    }

    protected override void OnDestroy()
    {
      spaceObjectSpawnedSignal.RemoveListener(onSpaceObjectSpawned);
      spaceObjectDespawnedSignal.RemoveListener(onSpaceObjectDespawned);
      showMenuSignal.RemoveListener(onShowMenu);
      base.OnDestroy();
    }

    private void onSpaceObjectSpawned(SpaceObjectModel model)
    {
      if (model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        _hudElements = new List<GameObject>();
        foreach (var hudElementPrefab in hudElementPrefabs)
        {
          GameObject go = Utils.AddChild(hudPanel, hudElementPrefab);
          var rectTransform = go.GetComponent<RectTransform>();
          // Zero offsets make the element's rect match its anchors, so with stretch anchors it
          // fills the panel exactly.
          rectTransform.offsetMin = Vector2.zero;
          rectTransform.offsetMax = Vector2.zero;
          _hudElements.Add(go);
        }
      }
    }

    private void onSpaceObjectDespawned(SpaceObjectModel model)
    {
      if (model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        foreach (var hudElement in _hudElements)
        {
          Destroy(hudElement);
        }

        _hudElements = new List<GameObject>();
      }
    }

    private void onShowMenu(MenuModel model)
    {
      // A non-null model means a menu is open; null means all menus are closed.
      darken.SetActive(model != null);
      if (model == null)
      {
        // The FPS flag is read from the options again on close, so a change made while the menu
        // was open takes effect; 1 means shown.
        fps.SetActive(optionsModel.showFps == 1);
      }
    }

    public void Pause()
    {
      // Each of the three button handlers hides the weapon panel before dispatching.
      showWeaponPanelSignal.Dispatch(false);
      pauseGameSignal.Dispatch();
    }

    public void SkipWin()
    {
      showWeaponPanelSignal.Dispatch(false);
      // Ends the level as a victory, as though the ship had reached its goal, with the game-over
      // text "skipped".
      this.shipReachedGoalSignal.Dispatch(new GoalShipStateModel
        {
          gameOverModel = new GameOverGameStateModel
            {
              victory = true,
              gameOverText = "skipped"
            }
        });
    }

    public void SkipLose()
    {
      showWeaponPanelSignal.Dispatch(false);
      this.shipReachedGoalSignal.Dispatch(new GoalShipStateModel
        {
          gameOverModel = new GameOverGameStateModel
            {
              victory = false,
              gameOverText = "skipped"
            }
        });
    }
  }
}
