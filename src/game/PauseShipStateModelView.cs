/*
 * Stores a serialized PauseShipStateModel and exposes it as the base Model; assignment casts to
 * that type.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class PauseShipStateModelView : ShipStateModelView
  {
    public PauseShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (PauseShipStateModel)value;
      }
    }
  }
}
