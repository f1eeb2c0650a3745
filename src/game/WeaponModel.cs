/*
 * Serializable weapon settings: the bullet, the magazine size and the times of warmup, fire,
 * cooloff and reload. They also cover how the gun turns, with a RotationState per phase that says
 * whether it rotates and whether it resets at the phase's start or end. ToString sums up the
 * timings on one line.
 */
using System;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  [Serializable]
  public class WeaponModel {
    [Serializable]
    public class GunRotation {
      public enum RotationType {
        None,
        Once,
        Loop,
        PingPong,
        Random
      }

      [Serializable]
      public class RotationState {
        public bool rotating;
        public bool resetOnStart;
        public bool resetOnEnd;
      }

      public RotationType rotationType;
      public AnimationCurve curve;
      public float degrees;
      public float timespan = 1;
      public RotationState readyRotation;
      public RotationState warmupRotation;
      public RotationState reloadRotation;
      public RotationState fireRotation;
      public RotationState cooloffRotation;
    }

    public BulletView bullet;
    public int magazineMax = 1;
    public float warmupTime;
    public float fireTime;
    public float cooloffTime;
    public float reloadTime;
    public GunRotation gunRotation;

    public override string ToString() {
      return string.Format("warmup {0}s, fire {1}s, cooloff {2}s, magazine {3}, reload {4}s",
        warmupTime, fireTime, cooloffTime, magazineMax, reloadTime);
    }
  }
}
