/*
 * Stores a serialized ShieldShipStateModel and exposes it as the base Model; assignment casts to
 * that type.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class ShieldShipStateModelView : ShipStateModelView
  {
    public ShieldShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (ShieldShipStateModel)value;
      }
    }
  }
}
