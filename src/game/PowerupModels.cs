/*
 * Serializable powerup data built on space objects. The base class fixes the type as Powerup and
 * marks powerups as never vulnerable. Each subclass adds what its pickup changes: a weapon name, a
 * repair range, or shield or hull upgrade amounts.
 */
using System;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  // Powerups are never damaged: shots hit every space object of the other layer.
  [Serializable]
  public abstract class PowerupModel : SpaceObjectModel {
    public PowerupType powerupType;
    public string tooltip;
    public Color textColor = Color.white;
    public Vector2 speedRange;

    public override SpaceObjectTypeEnum SpaceObjectType {
      get { return SpaceObjectTypeEnum.Powerup; }
    }

    public override bool Vulnerable {
      get { return false; }
    }
  }

  [Serializable]
  public class WeaponPowerupModel : PowerupModel {
    public string weaponName;
  }

  [Serializable]
  public class RepairPowerupModel : PowerupModel {
    /// <summary>
    /// This default is replaced per prefab; the repair powerup prefab uses 2 to 5.
    /// </summary>
    public Vector2 repairAmountRange = new Vector2(10, 20);
    public float repairAmount;
  }

  [Serializable]
  public class ShieldUpgradePowerupModel : PowerupModel {
    public float shieldUpgradeAmount;
  }

  [Serializable]
  public class HullUpgradePowerupModel : PowerupModel {
    public float hullUpgradeAmount;
  }
}
