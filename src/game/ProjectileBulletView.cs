/*
 * Moves a pooled projectile forward along its up axis each physics step, accelerating within
 * clamped speed limits. For tracking models it also turns toward a live target by at most
 * rotationSpeed degrees per second. The warmup and fire states swap in their own velocity settings
 * and listen to collisionSignal, which relays trigger contacts.
 */
using Object = UnityEngine.Object;
using UnityEngine;

using strange.extensions.signal.impl;

namespace dorroVia.renvoVik.game {
  [RequireComponent(typeof(Rigidbody2D))]
  public class ProjectileBulletView : BulletView {
    [SerializeField]
    ProjectileBulletModel _model;

    float _speed;

    [SerializeField]
    ProjectileWarmupBulletState _warmupState = new ProjectileWarmupBulletState();
    
    [SerializeField]
    ProjectileFireBulletState _fireState = new ProjectileFireBulletState();

    CooloffBulletState _cooloffState = new CooloffBulletState();
    public Signal<Collider2D> collisionSignal = new Signal<Collider2D>();
    ProjectileBulletModel.VelocitySettings _velocitySettings = new ProjectileBulletModel.VelocitySettings();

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

    public ProjectileBulletModel.VelocitySettings VelocitySettings { 
      get {
        return _velocitySettings;
      }
      set {
        _velocitySettings = value;
        // Setting the velocity settings also restarts speed at their base speed.
        _speed = _velocitySettings.speed;
      }
    }

    public SpaceObjectModel Target { get; set; }

    protected override void Awake() {
      base.Awake();
    }

    void OnSpawned() {
      _speed = 0;
    }

    void OnTriggerEnter2D(Collider2D other) {
      collisionSignal.Dispatch(other);
    }

    public override void Shoot(Transform source, int layer, float time, bool shooting) {
      Lifetime = _model.destroyTime;
      base.Shoot(source, layer, time, shooting);
    }

    protected override void FixedUpdate() {
      base.FixedUpdate();
      
      float dt = Time.fixedDeltaTime;
      UpdateRotation(dt);
      UpdateMovement(dt);
    }
    
    void UpdateRotation(float dt) {
      // Steering stops once the target is cleared or has no hitpoints left.
      if (_model.tracking && Target != null && Target.hullSettings.HitpointsLeft > 0) {
        var rotationStep = dt * _model.rotationSpeed;
        RotateToPoint(Target.Position, rotationStep);
      }
    }

    void UpdateMovement(float dt) {
      // Example: acceleration 10, speed 0 and dt 0.02 give 0.2, which is then clamped to
      // speedClamp.x..y.
      _speed += _velocitySettings.acceleration * dt;
      _speed = Mathf.Clamp(_speed, _velocitySettings.speedClamp.x,
        _velocitySettings.speedClamp.y);

      var offset = transform.up * _speed * dt;
      transform.position += offset;
    }
    
    void RotateToPoint(Vector2 point, float rotationStep) {
      Vector3 relative = transform.InverseTransformPoint(point);
      // Atan2 measures from local right, so 90 is subtracted to measure from local up: a point
      // straight ahead gives 0, and one to the right gives -90.
      float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg - 90;

      RotateByAngle(angle, rotationStep);
    }
    
    protected void RotateByAngle(float angle, float rotationStep) {
      // Wraps the angle into -180..180 so the turn takes the short way: -269.4 becomes 90.6.
      if (angle < -180) {
        angle += 360;
      } else if (angle > 180) {
        angle -= 360;
      }
      
      // Snaps when the rest of the turn is smaller than one step, so the turn doesn't overshoot.
      if (Mathf.Abs(angle) < rotationStep) {
        transform.Rotate(0, 0, angle);
      } else {
        transform.Rotate(0, 0, rotationStep * (angle > 0 ? 1 : -1));
      }
    }
  }
}
