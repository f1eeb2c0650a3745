/*
 * Firing phase of a projectile. It switches to the fire velocity settings and listens for
 * collisions while the state is active. For tracking models it counts down the tracking time, then
 * drops the target. A hit on a space object of another layer damages it, or everything in the
 * explosion radius, then explodes and moves to destroy.
 */
using UnityEngine; 

namespace dorroVia.renvoVik.game {
  public class ProjectileFireBulletState : FireBulletState {
    float _trackingTimeLeft;
    
    ProjectileBulletView view {
      get { return _view as ProjectileBulletView; }
    }
    
    ProjectileBulletModel model {
      get { return (_view.Model as ProjectileBulletModel); }
    }

    public override void Start() {
      view.VelocitySettings = model.velocitySettingsFire;
      view.collisionSignal.AddListener(onCollision);
      if (model.tracking) {
        _trackingTimeLeft = model.trackingTime;
      }
      base.Start();
    }

    public override void End() {
      // Removing the listener keeps collisions of a reused bullet out of this handler after fire
      // ends.
      view.collisionSignal.RemoveListener(onCollision);
      base.End();
    }

    public override void Update() {
      if (model.tracking) {
        UpdateTargetTracking();
      }

      base.Update();
    }

    void UpdateTargetTracking() {
      if (view.Target != null) {
        if (_trackingTimeLeft > 0) {
          _trackingTimeLeft -= Time.fixedDeltaTime;
        } else {
          view.Target = null;
        }
      }
    }

    public void onCollision(Collider2D other) {
      // Border despawners destroy the bullet with no damage and no explosion.
      if (other.gameObject.layer == LayerMask.NameToLayer("BordersBulletDespawner")) {
        Transition(_view.DestroyState);
        return;
      }
      
      if (_view.Layer != other.gameObject.layer) {
        var so = Utils.FindFirstParent<SpaceObjectView>(other.transform);
        if (so != null) {
          var radius = model.radiusOfExplosion;
          if(radius == 0) {  
            so.Damage(_view.Model.damage);
          } else {
            var colliders = Physics2D.OverlapCircleAll(_view.transform.position, radius);
            // Each collider counts, so an object with two colliders in range is damaged twice;
            // objects on the bullet's own layer are skipped.
            for (int i = 0; i < colliders.Length; i++) {
              so = Utils.FindFirstParent<SpaceObjectView>(colliders[i].transform);
              if (so != null && _view.Layer != so.gameObject.layer) {
                so.Damage(_view.Model.damage);
              }
            } 
          }
          _view.Explode(_view.transform.position, _view.transform.rotation);
          Transition(_view.DestroyState);
        }
      }
    }
  }
}
