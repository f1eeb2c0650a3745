/*
 * Rotates the camera from two sources. A base rotation drifts steadily and tilts with each player
 * movement event. Explosion events build a shake strength that adds a random wobble and decays by
 * one per second. The wobble is applied on top of the base rotation each frame, so it never
 * accumulates into it.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class SpaceCameraView : View {
    public Vector2 rotationSpeed = new Vector2(0.1f, 0.1f);
    public float driftSpeed = -0.01f;
    public float shakeRotationFactor = 10f;
    public float strengthMax = 5f;
    public float rotationShakeSpeed = 10f;
    public Vector3 rotationShakeRange = new Vector3(4, 4, 4);

    [Inject]
    public SpaceObjectMovedSignal shipMovedSignal { get; set; }

    [Inject]
    public ExplosionSignal explosionSignal { get; set; }

    private float _strength;
    Quaternion _initialRotation;

    protected override void Start() {
      base.Start();
      shipMovedSignal.AddListener(onShipMoved);
      explosionSignal.AddListener(onExplosion);
      _initialRotation = transform.localRotation;
    }

    protected override void OnDestroy() {
      shipMovedSignal.RemoveListener(onShipMoved);
      explosionSignal.RemoveListener(onExplosion);
      base.OnDestroy();
    }

    void onShipMoved(SpaceObjectModel model, Vector2 dir) {
      if (model.SpaceObjectType == SpaceObjectTypeEnum.Player) {
        // Movement tilts the base rotation, and only for the player.
        _initialRotation *= Quaternion.Euler(new Vector3(dir.y * rotationSpeed.y, 0, -dir.x * rotationSpeed.x));
      }
    }

    void onExplosion(float strength) {
      // Strength is capped: two explosions of 3 with strengthMax 5 give 5, about five seconds of
      // shake.
      _strength = Mathf.Min(_strength + strength, strengthMax);
    }

    void Update() {
      // apply drift
      _initialRotation *= Quaternion.Euler(new Vector3(driftSpeed * Time.deltaTime, 0, 0));
      
      var lRotation = Quaternion.identity;

      // apply shake
      if (_strength > 0) {
        var vec = new Vector3(_strength, _strength, _strength);
        // Shake scale follows strength: a strength of 5 times a factor of 10 gives 50 on each
        // axis.
        rotationShakeRange = vec * shakeRotationFactor;
        _strength -= Time.deltaTime;
        lRotation = Quaternion.Euler(Vector3.Scale(SmoothRandom.GetVector3(rotationShakeSpeed), rotationShakeRange));
      }

      transform.localRotation = _initialRotation * lRotation;
    }
  }
}
