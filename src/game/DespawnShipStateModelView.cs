/*
 * Stores a serialized DespawnShipStateModel and exposes it as the base Model; assigning a value
 * not of that type makes the cast throw.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class DespawnShipStateModelView : ShipStateModelView
  {
    public DespawnShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (DespawnShipStateModel)value;
      }
    }
  }
}
