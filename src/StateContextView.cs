/*
 * StateContextView keeps one active State and drives it from Unity's Update and FixedUpdate.
 * SetState ends the old state before entering the new one, and a null state leaves the view with
 * no active state.
 */
using UnityEngine;

namespace dorroVia.renvoVik {
  public class StateContextView : LateView, IStateContext {
    public State ActiveState { get; private set; }

    public void SetState(State state) {
      if (ActiveState != null) {
        ActiveState.End();
      }
      ActiveState = state;
      if (state != null) {
        state.Enter(this);
      }
    }

    protected virtual void Update() {
      State state = ActiveState;
      if (state != null) {
        state.Update();
        // If Update switched to another state, the old state's delayed transitions are not ticked,
        // so they cannot override the new state.
        if (ActiveState == state) {
          state.Tick(Time.deltaTime);
        }
      }
    }

    protected virtual void FixedUpdate() {
      if (ActiveState != null) {
        ActiveState.FixedUpdate();
      }
    }
  }
}
