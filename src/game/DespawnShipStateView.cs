/*
 * Despawn state: when its object is activated, it despawns the owning ship and then clears the
 * ship's state.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
	public class DespawnShipStateView : ShipStateView
  {
    [SerializeField]
    private DespawnShipStateModel _model;

    public override ShipStateModel Model {
      get {
        return this._model;
      }
      set {
        this._model = (DespawnShipStateModel)value;
      }
    }

    protected override void OnEnable() {
      base.OnEnable();
      _ship.Despawn();
      // Passing null deactivates every state object of the ship, including this one, so no state
      // stays active after despawn.
      _ship.SetState(null);
    }
  }
}
