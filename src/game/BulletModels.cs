/*
 * Serializable settings for bullets. The base class holds timing, damage and the hit explosion,
 * and the laser, nova and projectile subclasses add range, radius, velocity and tracking fields. A
 * projectile keeps separate velocity settings for its warmup and fire phases.
 */
using System;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  [Serializable]
  public abstract class BulletModel {
    public Transform explosion;
    public float warmupTime;
    public float cooloffTime;
    public float damage;
  }

  [Serializable]
  public class LaserBulletModel : BulletModel {
    public float distance;
    public float damageTickTime;
  }

  [Serializable]
  public class NovaBulletModel : BulletModel {
    public float fireTime;
    public float radiusOfExplosion;
  }

  [Serializable]
  public class ProjectileBulletModel : BulletModel {
    [Serializable]
    public class VelocitySettings {
      public float speed;
      public float acceleration;
      public Vector2 speedClamp;
    }

    public float destroyTime;
    public float radiusOfExplosion;
    public VelocitySettings velocitySettingsWarmup;
    public VelocitySettings velocitySettingsFire;
    public bool tracking;
    public float trackingTime;
    public float trackingAngle;
    public float rotationSpeed;
  }
}
