// Stand-in for StrangeIoC's signals (Signal, Signal<T>, Signal<T,U>, Signal<T,U,V>): plain replacement so the game's code runs; not StrangeIoC's code.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.eventdispatcher.api {
  // The listener list behind every signal.
  public abstract class BaseSignal {
    readonly List<Delegate> listeners = new List<Delegate>();

    protected void Add(Delegate listener) {
      if (!listeners.Contains(listener)) listeners.Add(listener);
    }

    protected void Remove(Delegate listener) { listeners.Remove(listener); }

    // Calls the listeners present when the dispatch starts that are still present when their turn comes.
    protected void Each<D>(Action<D> call) where D : Delegate {
      foreach (var l in listeners.ToArray()) {
        if (listeners.Contains(l)) call((D)l);
      }
    }
  }
}

namespace strange.extensions.signal.impl {
  public class Signal : BaseSignal {
    public void AddListener(Action listener) { Add(listener); }
    public void RemoveListener(Action listener) { Remove(listener); }
    public void Dispatch() { Each<Action>(l => l()); }
  }

  public class Signal<T> : BaseSignal {
    public void AddListener(Action<T> listener) { Add(listener); }
    public void RemoveListener(Action<T> listener) { Remove(listener); }
    public void Dispatch(T a) { Each<Action<T>>(l => l(a)); }
  }

  public class Signal<T, U> : BaseSignal {
    public void AddListener(Action<T, U> listener) { Add(listener); }
    public void RemoveListener(Action<T, U> listener) { Remove(listener); }
    public void Dispatch(T a, U b) { Each<Action<T, U>>(l => l(a, b)); }
  }

  public class Signal<T, U, V> : BaseSignal {
    public void AddListener(Action<T, U, V> listener) { Add(listener); }
    public void RemoveListener(Action<T, U, V> listener) { Remove(listener); }
    public void Dispatch(T a, U b, V c) { Each<Action<T, U, V>>(l => l(a, b, c)); }
  }
}
