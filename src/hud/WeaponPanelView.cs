/*
 * Shows or hides a panel on request and, while it is visible, moves it each frame to the player's
 * position on screen.
 */
namespace dorroVia.renvoVik.hud
{
  using dorroVia.renvoVik.game;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class WeaponPanelView : View
  {
    [Inject]
    public ShowWeaponPanelSignal showWeaponPanelSignal { get; set; }

    [Inject(SpaceObjectTypeEnum.Player)]
    public SpaceObjectModel PlayerModel { get; set; }

    public GameObject root;

    private RectTransform _rect;

    protected override void Awake()
    {
      base.Awake();
      _rect = GetComponent<RectTransform>();
    }

    protected override void Start()
    {
      base.Start();
      showWeaponPanelSignal.AddListener(onShowWeaponPanel);
    }

    protected override void OnDestroy()
    {
      showWeaponPanelSignal.RemoveListener(onShowWeaponPanel);
      base.OnDestroy();
    }

    private void onShowWeaponPanel(bool show)
    {
      root.SetActive(show);
    }

    void Update()
    {
      if (root.activeSelf && Camera.main != null)
      {
        // Needs a main camera to project the player's world position into screen space, so nothing
        // happens without one.
        _rect.position = Camera.main.WorldToScreenPoint(PlayerModel.Position);
      }
    }
  }
}
