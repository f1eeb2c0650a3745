/*
 * Adds only typed accessors; fire still follows after the model's warmup time.
 */
namespace dorroVia.renvoVik.game {
  public class NovaWarmupBulletState : WarmupBulletState {
    NovaBulletView view {
      get { return _view as NovaBulletView; }
    }
    
    NovaBulletModel model {
      get { return (_view.Model as NovaBulletModel); }
    }
  }
}
