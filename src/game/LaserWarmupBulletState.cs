/*
 * Fades the laser in during warmup, raising Alpha from 0 to 1 over the model's warmup time and
 * re-aiming the beam every frame so it follows its source.
 */
namespace dorroVia.renvoVik.game {
  public class LaserWarmupBulletState : WarmupBulletState {
    float _ctr = 0;
    
    public override void Start() {
      base.Start();
      _ctr = 0;
      (_view as LaserBulletView).CalculatePositions();
      (_view as LaserBulletView).Alpha = 0;
    }

    public override void Update() {
      base.Update();
      _ctr += UnityEngine.Time.deltaTime;
      (_view as LaserBulletView).Alpha = UnityEngine.Mathf.Lerp(0, 1, _ctr / _view.Model.warmupTime);
      (_view as LaserBulletView).CalculatePositions();
    }
  }
}
