/*
 * Nova bullet that uses its own warmup and fire states and the plain cooloff state.
 */
namespace dorroVia.renvoVik.game {
  public class NovaBulletView : BulletView {
    [UnityEngine.SerializeField]
    NovaBulletModel _model;
    
    [UnityEngine.SerializeField]
    NovaWarmupBulletState _warmupState = new NovaWarmupBulletState();
    
    [UnityEngine.SerializeField]
    NovaFireBulletState _fireState = new NovaFireBulletState();
    
    /// <summary>
    /// This cooloff only requests the destroy state after the model's cooloff time.
    /// </summary>
    CooloffBulletState _cooloffState = new CooloffBulletState();
    
    public override WarmupBulletState WarmupState {
      get { return _warmupState; }
    }

    public override FireBulletState FireState {
      get { return _fireState; }
    }

    public override CooloffBulletState CooloffState {
      get { return _cooloffState; }
    }

    public override BulletModel Model {
      get { return _model; }
    }

    public SpaceObjectModel Target { get; set; }

    protected override void Awake() {
      base.Awake();
    }

    public override void Shoot(UnityEngine.Transform source, int layer, float time, bool shooting) {
      // Lifetime is fixed at 1 whatever time is passed, and is set before the base Shoot picks the
      // starting state.
      Lifetime = 1;
      base.Shoot(source, layer, time, shooting);
    }
  }
}
