/*
 * Stores a serialized PlayerControlShipStateModel and exposes it as the base Model, casting on
 * assignment.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class PlayerControlShipStateModelView : ShipStateModelView
  {
    public PlayerControlShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (PlayerControlShipStateModel)value;
      }
    }
  }
}
