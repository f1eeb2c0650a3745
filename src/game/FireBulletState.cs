/*
 * Active phase shared by all bullets. On start it requests cooloff after Lifetime minus the warmup
 * and cooloff times, and it resets and fires every child weapon; End stops them again.
 */
namespace dorroVia.renvoVik.game {
  public abstract class FireBulletState : BulletState {
    public override void Start() {
      base.Start();
      Transition(_view.CooloffState, _view.Lifetime - _view.Model.warmupTime - _view.Model.cooloffTime);

      foreach (var subWeapon in _view.subWeapons) {
        subWeapon.Reset();
        subWeapon.StartFire();
      }
    }

    public override void End() {
      foreach (var subWeapon in _view.subWeapons) {
        subWeapon.StopFire();
      }

      base.End();
    }
  }
}
