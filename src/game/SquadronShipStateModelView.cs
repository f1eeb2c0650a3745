/*
 * Stores a serialized SquadronShipStateModel and exposes it as the base Model; assignment casts to
 * that type.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class SquadronShipStateModelView : ShipStateModelView
  {
    public SquadronShipStateModel model;

    public override ShipStateModel Model {
      get {
        return this.model;
      }
      set {
        this.model = (SquadronShipStateModel)value;
      }
    }
  }
}
