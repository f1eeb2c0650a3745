/*
 * Nova firing phase. On start it calls Explode at the bullet and requests destruction after the
 * model's fire time. When the state ends, it damages every space object within the explosion
 * radius whose layer differs from the bullet's.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class NovaFireBulletState : FireBulletState {
    float _trackingTimeLeft;
    
    NovaBulletView view {
      get { return _view as NovaBulletView; }
    }
    
    NovaBulletModel model {
      get { return (_view.Model as NovaBulletModel); }
    }

    public override void Start() {
      _view.Explode(_view.transform.position, _view.transform.rotation);
      Transition(_view.DestroyState, model.fireTime);
      // These requests come before the base Start, which also requests cooloff and starts the
      // child weapons.
      base.Start();
    }

    public override void End() {
      var radius = model.radiusOfExplosion;
      var colliders = Physics2D.OverlapCircleAll(_view.transform.position, radius);
      for (int i = 0; i < colliders.Length; i++) {
        var so = Utils.FindFirstParent<SpaceObjectView>(colliders[i].transform);
        if (so != null && _view.Layer != so.gameObject.layer) {
          so.Damage(_view.Model.damage);
        }
      }
      
      base.End();
    }
  }
}
