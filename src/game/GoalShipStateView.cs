/*
 * Goal state: when its object is activated, it dispatches the injected goal signal with its model.
 * It does not call Transition, so it never moves the ship on to another state itself.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
	public class GoalShipStateView : ShipStateView {
    [SerializeField]
    private GoalShipStateModel _model;
    public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
				_model = (GoalShipStateModel)value;
			}
		}

    [Inject]
    public ShipReachedGoalSignal shipReachedGoalSignal
    {
      get;
      set;
    }

		protected override void OnEnable() {
			base.OnEnable ();
      shipReachedGoalSignal.Dispatch(_model);
		}


	}
}
