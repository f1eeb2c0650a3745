/*
 * Squadron state: on activation it adds the model's squadron as a child of the injected squadron
 * manager through Utils.AddChild, then moves straight to the waypoint's next state.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
	public class SquadronShipStateView : ShipStateView {
		[SerializeField]
		private SquadronShipStateModel _model;

		public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
				_model = (SquadronShipStateModel)value;
			}
		}

    [Inject]
    public SquadronManagerView squadronManager
    {
      get;
      set;
    }

    protected override void OnEnable() {
			base.OnEnable ();
      Utils.AddChild<SquadronView>(squadronManager.gameObject, _model.squadron);
			Transition ();
		}

	}
}
