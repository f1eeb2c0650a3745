/*
 * Base for state-model holders: at Start it stores the parent Waypoint on the model, which
 * ShipStateView.Transition reads to find the next state.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public abstract class ShipStateModelView : View
  {

    public abstract ShipStateModel Model { get; set; }

    protected override void Start()
    {
      base.Start();
      Model.Waypoint = Utils.FindFirstParent<Waypoint>(this.transform);
    }

  }
}
