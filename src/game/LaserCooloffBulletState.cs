/*
 * Fades the laser out during cooloff, lowering Alpha from 1 to 0 over the model's cooloff time
 * while keeping the beam on its source.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class LaserCooloffBulletState : CooloffBulletState {
    float _ctr;

    public override void Start() {
      base.Start();
      _ctr = 0;
    }
    
    public override void Update() {
      base.Update();
      _ctr += UnityEngine.Time.deltaTime;
      (_view as LaserBulletView).Alpha = UnityEngine.Mathf.Lerp(1, 0, _ctr / _view.Model.cooloffTime);
      (_view as LaserBulletView).CalculatePositions();
    }
  }
}
