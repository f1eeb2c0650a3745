/*
 * Cooloff state that requests the destroy state after the model's cooloff time.
 */
using strange.extensions.context.api;

namespace dorroVia.renvoVik.game {
  public class CooloffBulletState : BulletState {
    public override void Start() {
      base.Start();
      Transition(_view.DestroyState, _view.Model.cooloffTime);
    }
  }
}
