/*
 * Scales a thruster's particle count and lifetime with an eased power that Accelerate sets from
 * the acceleration's magnitude.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class ThrusterView : View {
    public ParticleSystem particles;
    public float thrusterStartSpeed = 1f;
    public float soundEffectVolume = 1f;
    public float thrustFactor = 0.1f;
    
    private float _thrusterPower;
    private float _targetPower;
    private int _maxParticles;
    private float _startLifetime;

    protected override void Start() {
      base.Start();
      _maxParticles = particles.maxParticles;
      _startLifetime = particles.startLifetime;
    }

    public void Accelerate(Vector2 acceleration) {
      _targetPower = acceleration.magnitude;
    }

    void Update() {
      // Power moves a fraction of the remaining gap each frame instead of jumping straight to the
      // target.
      _thrusterPower = Mathf.Lerp(_thrusterPower, _targetPower, Time.deltaTime * thrusterStartSpeed);
      // The scale is power times thrustFactor: 100 particles at power 5 and factor 0.1 become 50.
      particles.maxParticles = (int)(_maxParticles * _thrusterPower * thrustFactor);
      particles.startLifetime = _startLifetime * _thrusterPower * thrustFactor;
    }
  }
}
