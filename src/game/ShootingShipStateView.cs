/*
 * Shooting state: on activation it switches to the model's weapon if one is named and sets the
 * active weapon's tier. It then starts or stops firing according to the model's flag and moves
 * straight to the waypoint's next state.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
	public class ShootingShipStateView : ShipStateView {
		[SerializeField]
		private ShootShipStateModel _model;

    public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
        _model = (ShootShipStateModel)value;
			}
		}

    protected override void OnEnable() {
      base.OnEnable ();

      if (!string.IsNullOrEmpty(_model.weaponName)) _ship.SwitchWeapon (_model.weaponName);
      _ship.SetTier (_model.tier);
      if (_model.shooting) _ship.StartFire();
      else _ship.StopFire ();
      Transition ();
    }
	}
}
