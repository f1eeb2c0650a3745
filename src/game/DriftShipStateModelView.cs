/*
 * Exposes its serialized drift model through the base Model property. The setter casts, so
 * assigning another model type throws.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class DriftShipStateModelView : ShipStateModelView
  {
    public DriftShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (DriftShipStateModel)value;
      }
    }
  }
}
