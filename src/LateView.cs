using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik {
  // A view injected only when Init(true) is called.
  public class LateView : View {
    protected override bool autoRegisterWithContext {
      get { return false; }
    }

    public void Init(bool init = true) {
      if (init) {
        RegisterWithContext();
      }
      FinishInit(init);
    }

    protected virtual void FinishInit(bool init) {
    }
  }
}
