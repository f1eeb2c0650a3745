/*
 * Shield state: on activation it turns the ship's shield object on or off from the model's flag,
 * then moves straight to the waypoint's next state.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
	public class ShieldShipStateView : ShipStateView {
		[SerializeField]
		private ShieldShipStateModel _model;

		public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
				_model = (ShieldShipStateModel)value;
			}
		}

    protected override void OnEnable() {
			base.OnEnable ();
			_ship.EnableShields (_model.shield);
      Transition ();
		}

	}
}
