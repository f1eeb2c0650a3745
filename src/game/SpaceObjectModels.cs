/*
 * Serializable data for everything in space. SpaceObjectModel holds hull settings, the score
 * value, position, velocity and the view and layer it is bound to, and each concrete subclass
 * fixes its SpaceObjectType. Ships add speed, tilt, rotation and weapons, while asteroids, mines
 * and wormholes add speed ranges and damage values. HullSettings derives its maxima from base plus
 * upgrade and keeps current hitpoints and shields clamped to them, and Reset refills them when an
 * object is reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  [Serializable]
  public abstract class SpaceObjectModel {
    public HullSettings hullSettings;
    public int score;

    public abstract SpaceObjectTypeEnum SpaceObjectType { get; }
    public Vector2 Position { get; set; }
    public Vector2 Velocity { get; set; }
    public SpaceObjectView View { get; private set; }
    public int Layer { get; private set; }

    public virtual bool Vulnerable {
      get { return true; }
    }

    /// <summary>
    /// Binds the model to a view and layer, refills hull and shields and clears any pending
    /// recharge delay; set upgrades first, because the maxima include them.
    /// </summary>
    public void Reset(int layer, SpaceObjectView view) {
      Layer = layer;
      View = view;
      hullSettings.HitpointsLeft = hullSettings.HitpointsMax;
      hullSettings.ShieldsLeft = hullSettings.ShieldsMax;
      hullSettings.ShieldRechargeDelayLeft = 0;
    }
  }

  [Serializable]
  public class HullSettings {
    public float hitpointsBase = 1;
    public float shieldsBase;
    public float shieldsRechargeSpeed;
    public float shieldRechargeDelay;
    public float invulnerabilityTime;
    public GameObject explosion;
    public LootModel loot;

    /// <summary>
    /// Private and not marked SerializeField, so they are not serialized and stay 0 until Reset or
    /// a setter fills them.
    /// </summary>
    float _hitpointsLeft;
    float _shieldsLeft;

    public float HitpointsUpgrade { get; set; }
    public float ShieldsUpgrade { get; set; }
    public float ShieldRechargeDelayLeft { get; set; }

    /// <summary>
    /// For example, hitpointsBase 1 and HitpointsUpgrade 2 give 3.
    /// </summary>
    public float HitpointsMax {
      get { return hitpointsBase + HitpointsUpgrade; }
    }

    public float ShieldsMax {
      get { return shieldsBase + ShieldsUpgrade; }
    }

    /// <summary>
    /// Clamped to 0..HitpointsMax, so 1 left minus 5 gives 0. Lowering the maximum later does not
    /// reclamp a value that is already stored.
    /// </summary>
    public float HitpointsLeft {
      get { return _hitpointsLeft; }
      set { _hitpointsLeft = Mathf.Clamp(value, 0, HitpointsMax); }
    }

    /// <summary>
    /// Clamped the same way; with shieldsBase 0 and no upgrade it stays 0.
    /// </summary>
    public float ShieldsLeft {
      get { return _shieldsLeft; }
      set { _shieldsLeft = Mathf.Clamp(value, 0, ShieldsMax); }
    }
  }

  [Serializable]
  public class LootModel {
    [Serializable]
    public class LootItem {
      public float dropChance;
      public PowerupView powerup;
    }

    public List<LootItem> items;
  }

  [Serializable]
  public abstract class ShipModel : SpaceObjectModel {
    public float speed = 1;
    public float displacementRubberBand = 0.1f;
    public TiltSettings tiltSettings;
    public RotationSettings rotationSettings;
    public string squadronName;

    /// <summary>
    /// Runtime properties, not serialized.
    /// </summary>
    public List<WeaponManager> Weapons { get; set; }
    public WeaponManager ActiveWeapon { get; set; }
    public Vector2 TargetPosition { get; set; }
  }

  [Serializable]
  public class TiltSettings {
    public Transform shipMesh;
    public float tiltMax;
    public float tiltSpeed;
    public Vector3 tiltAxis;

    bool _started;
    Quaternion _startRotation;

    public Direction TiltDirection { get; set; }
    public float Tilt { get; set; }

    // The mesh's local rotation when first asked for.
    public Quaternion StartRotation {
      // The _started flag marks the cache, so only the first read takes shipMesh, and shipMesh
      // must be set by then.
      get {
        if (!_started) {
          _startRotation = shipMesh.localRotation;
          _started = true;
        }
        return _startRotation;
      }
    }
  }

  [Serializable]
  public class RotationSettings {
    public float rotationSpeed;

    public RotatingShipStateModel Model { get; set; }
  }

  [Serializable]
  public class EnemyShipModel : ShipModel {
    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.Enemy; }
    }
  }

  [Serializable]
  public class PlayerShipModel : ShipModel {
    public float tiltSpeedThreshold;

    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.Player; }
    }
  }

  [Serializable]
  public class PortalModel : ShipModel {
    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.Portal; }
    }
  }

  [Serializable]
  public class AsteroidModel : SpaceObjectModel {
    public Vector2 speedRange;

    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.Asteroid; }
    }
  }

  [Serializable]
  public class MineModel : SpaceObjectModel {
    public Vector2 speedRange;
    public float radius;
    public float damage;

    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.Mine; }
    }
  }

  [Serializable]
  public class WormHoleModel : SpaceObjectModel {
    public Vector2 speedRange;
    public float damagePerSec;

    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.WormHole; }
    }
  }
}
