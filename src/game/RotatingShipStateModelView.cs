/*
 * Stores a serialized RotatingShipStateModel and exposes it as the base Model, casting on set.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class RotatingShipStateModelView : ShipStateModelView
  {
    public RotatingShipStateModel model;

    public override ShipStateModel Model {
      get {
        return this.model;
      }
      set {
        this.model = (RotatingShipStateModel)value;
      }
    }
  }
}
