/*
 * Rotating state: on activation it optionally sets the ship's rotation speed, hands its model to
 * the ship's rotation logic, and transitions immediately. The ship keeps turning under that model
 * after this state has ended.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
	public class RotatingShipStateView : ShipStateView {
		[SerializeField]
		private RotatingShipStateModel _model;
    private Transform _target;

		public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
				_model = (RotatingShipStateModel)value;
			}
		}

    protected override void OnEnable() {
			base.OnEnable ();

      if (_model.speed != 0) _ship.shipModel.rotationSettings.rotationSpeed = _model.speed;
			_ship.Rotate (_model);
      Transition ();
		}

	}
}
