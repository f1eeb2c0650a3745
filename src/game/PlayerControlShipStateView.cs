/*
 * Player-control state: while its object is active, each touch-down is raycast onto the
 * MovableArea layer, and the hit point plus an offset becomes the ship's target. During this state
 * the collider is solid and the weapon fires. When the injected signal reports all waves cleared,
 * the state moves to the waypoint's next state.
 */
using dorroVia.renvoVik.hud;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class PlayerControlShipStateView : ShipStateView
  {

    [SerializeField]
    private PlayerControlShipStateModel _model;
    private Vector2 _inputPosition = Vector2.zero;
    /// <summary>
    /// Added to the hit point; the default (0,1) puts the target one unit above the touched spot.
    /// </summary>
    public Vector2 offset = new Vector2(0, 1);

    public override ShipStateModel Model
    {
      get
      {
        return _model;
      }
      set
      {
        _model = (PlayerControlShipStateModel)value;
      }
    }

    [Inject]
    public AllWavesClearedSignal allWavesClearedSignal
    {
      get;
      set;
    }

    [Inject]
    public ShowWeaponPanelSignal showWeaponPanelSignal
    {
      get;
      set;
    }

    protected override void Start()
    {
      base.Start();

      // The listener is added in Start and removed in OnDestroy, so it stays registered while this
      // state's object is inactive.
      allWavesClearedSignal.AddListener(onWavesCleared);
    }

    protected override void OnDestroy()
    {
      allWavesClearedSignal.RemoveListener(onWavesCleared);
      
      base.OnDestroy();
    }

    private void EasyTouch_On_TouchDown(Gesture gesture)
    {
      Ray ray = Camera.main.ScreenPointToRay(gesture.position);

      // Mask with just the MovableArea layer's bit set, so the ray ignores all other layers.
      int layerMask = 1 << LayerMask.NameToLayer("MovableArea");
      RaycastHit hit;
      // A touch that misses the layer leaves the ship's target unchanged.
      if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
        _inputPosition = Utils.ToVector2(hit.point) + this.offset;
        _ship.Move(_inputPosition);
      }
    }

    protected override void OnEnable()
    {
      base.OnEnable();

      EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(EasyTouch_On_TouchDown);
      _ship.ToggleCollider(true);
      _ship.StartFire();
    }

    protected override void OnDisable()
    {
      // Removing a newly built delegate works because delegates compare equal by target and
      // method.
      EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(EasyTouch_On_TouchDown);
      // false turns the collider back into a trigger outside this state.
      _ship.ToggleCollider(false);
      _ship.StopFire();

      base.OnDisable();
    }

    private void onWavesCleared()
    {
      Transition();
    }

    private void onWeaponSelected(string weaponName)
    {
      showWeaponPanelSignal.Dispatch(false);
    }

  }
}
