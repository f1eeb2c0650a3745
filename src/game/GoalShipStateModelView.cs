/*
 * Stores a serialized GoalShipStateModel and exposes it as the base Model, casting on assignment.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class GoalShipStateModelView : ShipStateModelView
  {
    public GoalShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (GoalShipStateModel)value;
      }
    }
  }
}
