/*
 * Stores a serialized ShootShipStateModel and exposes it as the base Model, casting on assignment.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class ShootingShipStateModelView : ShipStateModelView
  {
    public ShootShipStateModel model;

    public override ShipStateModel Model {
      get {
        return this.model;
      }
      set {
        this.model = (ShootShipStateModel)value;
      }
    }
  }
}
