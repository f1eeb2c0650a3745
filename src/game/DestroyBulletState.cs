/*
 * Final bullet state: on start it returns the bullet to its pool.
 */
namespace dorroVia.renvoVik.game {
  public class DestroyBulletState : BulletState {
    public override void Start() {
      base.Start();
      _view.Despawn();
    }
  }
}
