/*
 * Base for bullet states that keeps the context as a BulletView; a context of any other type
 * leaves _view null.
 */
using strange.extensions.context.api;

namespace dorroVia.renvoVik.game {
  public abstract class BulletState : State {
    protected BulletView _view;

    public override IStateContext Context { 
      get { 
        return _view; 
      }
      set {
        _view = value as BulletView;
      }
    }
    
    public override void Start() {
      base.Start();
    }
  }
}
