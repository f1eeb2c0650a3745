/*
 * Binds a MovingShipStateModel to the BezierSpline required on the same object, storing the spline
 * and its length at Awake so the moving state can time travel along it.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  [UnityEngine.RequireComponent(typeof(BezierSpline))]
  public class MovingShipStateModelView : ShipStateModelView
  {
    public MovingShipStateModel model;

    public override ShipStateModel Model
    {
      get
      {
        return this.model;
      }
      set
      {
        this.model = (MovingShipStateModel)value;
      }
    }

    protected override void Awake()
    {
      base.Awake();

      this.model.Spline = GetComponent<BezierSpline>();
      this.model.Distance = this.model.Spline.GetLength();
    }
  }
}
