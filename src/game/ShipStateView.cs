/*
 * Base for ship states: each finds its owning ShipView in Awake and calls Init on enable and
 * disable. Transition activates the state after this model in its waypoint's list, or clears the
 * ship's state when there is none.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public abstract class ShipStateView : LateView
  {
    protected ShipView _ship;
    public abstract ShipStateModel Model { get; set; }

    [Inject(SpaceObjectTypeEnum.Player)]
    public SpaceObjectModel PlayerModel
    {
      get;
      set;
    }

    protected override void Awake()
    {
      base.Awake();

      _ship = Utils.FindFirstParent<ShipView>(this.transform);
    }

    protected virtual void OnEnable() {
      Init(true);
    }

    protected virtual void OnDisable() {
      Init(false);
    }

    protected void Transition() {
      // For a model at index 2 of 3 states, index becomes 3 and the next state is null. A model
      // missing from the list gives -1 + 1 = 0, the first state.
      int index = this.Model.Waypoint.states.IndexOf (this.Model) + 1;
      var nextState = this.Model.Waypoint.states.Count > index ? this.Model.Waypoint.states [index] : null;
      _ship.SetState (nextState);
    }
  }
}
