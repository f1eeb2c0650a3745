/*
 * Requests the bullet's fire state after the model's warmup time.
 */
namespace dorroVia.renvoVik.game {
  public abstract class WarmupBulletState : BulletState {
    public override void Start() {
      base.Start();
      Transition(_view.FireState, _view.Model.warmupTime);
    }
  }
}
