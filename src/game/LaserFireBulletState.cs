/*
 * Firing phase of the laser. Each physics step it re-aims the beam and raycasts it against the
 * Enemy and Player layers other than the bullet's own. On a space-object hit it shortens the beam
 * to that point and keeps an explosion there. It then damages that object once per damage tick.
 * Hitting anything else, or nothing, clears the target.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class LaserFireBulletState : FireBulletState {
    SpaceObjectView _cachedSpaceObject;
    Vector2 _cachedCollisionPoint;
    float _damageCtr;
    
    public override void Start() {
      base.Start();
      (_view as LaserBulletView).Alpha = 1;
      // Clearing the target makes the first hit count as a new target, which resets the damage
      // counter.
      _cachedSpaceObject = null;
    }
    
    public override void FixedUpdate() {
      TestCollision();
      ApplyDamage();
    }

    void TestCollision() {
      var model = _view.Model as LaserBulletModel;
      var view = _view as LaserBulletView;
      Vector2 direction = new Vector2(-_view.Source.right.y, _view.Source.right.x).normalized;
      view.PositionFrom = Utils.ToVector2(_view.Source.position);
      view.PositionTo = view.PositionFrom + model.distance * direction;
      
      int enemyLayer = LayerMask.NameToLayer("Enemy");
      int playerLayer = LayerMask.NameToLayer("Player");
      // XOR drops the bullet's own layer: if Enemy is 8 and Player is 9, a bullet on 9 tests only
      // 8.
      LayerMask layerMask = ((1 << enemyLayer) | (1 << playerLayer)) ^ (1 << _view.Layer);

      RaycastHit2D hitInfo = Physics2D.Raycast(view.PositionFrom, direction, model.distance, layerMask);
      if (hitInfo) {
        SpaceObjectView parent = Utils.FindFirstParent<SpaceObjectView>(hitInfo.transform);
        if (parent != null) {
          view.PositionTo = hitInfo.point;
          if (parent != _cachedSpaceObject) {
            _damageCtr = 0;
            _cachedSpaceObject = parent;
          }
          _cachedCollisionPoint = hitInfo.point;
          _view.Explode(_cachedCollisionPoint, _cachedSpaceObject.transform.rotation);
        } else {
          _cachedSpaceObject = null;
        }
      } else {
        _cachedSpaceObject = null;
      }
    }
    
    void ApplyDamage() {
      if (_cachedSpaceObject != null) {
        _damageCtr += Time.fixedDeltaTime;
        // With a tick of 0.05 and fixedDeltaTime 0.02, damage lands on the third step, when the
        // counter reaches 0.06.
        if (_damageCtr > (_view.Model as LaserBulletModel).damageTickTime) {
          _cachedSpaceObject.Damage(_view.Model.damage);
          _damageCtr = 0;
        }
      }
    }
  }
}
