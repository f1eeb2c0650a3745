/*
 * Warmup phase of a projectile: it applies the warmup velocity settings, and as the state ends a
 * tracking projectile picks its target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class ProjectileWarmupBulletState : WarmupBulletState {
    List<SpaceObjectModel> _enemiesToConsider = new List<SpaceObjectModel>();
    
    ProjectileBulletView view {
      get { return _view as ProjectileBulletView; }
    }
    
    ProjectileBulletModel model {
      get { return (_view.Model as ProjectileBulletModel); }
    }

    public override void Start() {
      view.VelocitySettings = model.velocitySettingsWarmup;
      base.Start();
    }
    
    public override void End() {
      SelectTarget();
      base.End();
    }
    
    void SelectTarget() {
      if (!model.tracking) return;
      // The target is cleared first, so with no candidate the projectile flies untargeted.
      _enemiesToConsider.Clear();

      view.Target = null;
      var layer = _view.soManager.GetOppositeLayer(_view.Layer);
      var spaceObjectsByLayer = _view.soManager.spaceObjectsByLayer[layer];
      foreach (var enemy in spaceObjectsByLayer) {
        var angle = CalculateAngle(enemy);
        // Vector2.Angle is unsigned, 0 to 180: with trackingAngle 30, an enemy 20 degrees to
        // either side qualifies.
        if (angle < model.trackingAngle) {
          _enemiesToConsider.Add(enemy);
        }
      }

      if (_enemiesToConsider.Count > 0) {
        // Random.Range with ints excludes the upper bound, so every index of the list can be
        // picked.
        var i = Random.Range(0, _enemiesToConsider.Count);
        view.Target = _enemiesToConsider[i];
      } 
    }

    float CalculateAngle(SpaceObjectModel enemy) {
      var dir = _view.transform.up;
      var relative = enemy.Position - Utils.ToVector2(_view.transform.position);
      Vector2 targetDir = relative.normalized;
      return Vector2.Angle(dir, targetDir);
    }
  }
}
