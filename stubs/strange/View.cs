// Stand-in for StrangeIoC's mediation View: plain replacement so the game's code runs; not StrangeIoC's code.
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl {
  // Injected from its context on Awake, or on Start if no context existed at Awake.
  public class View : MonoBehaviour {
    bool registered;

    protected virtual bool autoRegisterWithContext {
      get { return true; }
    }

    protected virtual void Awake() {
      if (autoRegisterWithContext) RegisterWithContext();
    }

    protected virtual void Start() {
      if (autoRegisterWithContext && !registered) RegisterWithContext();
    }

    protected virtual void OnDestroy() { }

    // Injects this view from the nearest ContextView's context on itself or its parents, else the first context.
    protected void RegisterWithContext() {
      IContext context = Context.firstContext;
      for (var t = transform; t != null; t = t.parent) {
        var view = t.GetComponent<ContextView>();
        if (view != null && view.context != null) {
          context = view.context;
          break;
        }
      }
      if (context == null) return;
      context.injectionBinder.Inject(this);
      registered = true;
    }
  }
}
