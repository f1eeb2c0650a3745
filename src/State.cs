using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik {
  public interface IStateContext {
    State ActiveState { get; }
    void SetState(State state);
  }

  public abstract class State {
    // Delayed transitions of the current activation: the next state and the seconds left.
    readonly List<KeyValuePair<State, float>> _delayed = new List<KeyValuePair<State, float>>();

    public abstract IStateContext Context { get; set; }

    internal void Enter(IStateContext context) {
      _delayed.Clear();
      Context = context;
      Start();
    }

    public virtual void Start() {
    }

    public virtual void End() {
    }

    public virtual void Update() {
    }

    public virtual void FixedUpdate() {
    }

    protected void Transition(State next) {
      Context.SetState(next);
    }

    // Happens only if this state is still active and has not been left and re-entered meanwhile.
    protected void Transition(State next, float delay) {
      _delayed.Add(new KeyValuePair<State, float>(next, delay));
    }

    // Called by the context each frame while this state is active.
    internal void Tick(float deltaTime) {
      for (int i = 0; i < _delayed.Count; i++) {
        var delayed = _delayed[i];
        _delayed[i] = new KeyValuePair<State, float>(delayed.Key, delayed.Value - deltaTime);
        if (delayed.Value - deltaTime <= 0) {
          Context.SetState(delayed.Key);
          return;
        }
      }
    }
  }
}
