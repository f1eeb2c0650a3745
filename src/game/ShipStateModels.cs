/*
 * Data for the states a ship goes through. Each is a Serializable subclass of ShipStateModel
 * carrying its Waypoint plus its own settings: drifting, moving along a spline to a waypoint,
 * pausing, rotating, shielding, shooting, joining a squadron, player control, reaching a goal or
 * despawning.
 */
using System;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  [Serializable]
  public abstract class ShipStateModel {
    /// <summary>
    /// A property, not a field, so Unity does not serialize it and it has to be set at runtime.
    /// </summary>
    public Waypoint Waypoint { get; set; }
  }

  [Serializable]
  public class DespawnShipStateModel : ShipStateModel {
  }

  [Serializable]
  public class DriftShipStateModel : ShipStateModel {
    public Vector2 speedRange;
    public float time;
  }

  [Serializable]
  public class GoalShipStateModel : ShipStateModel {
    public GameOverGameStateModel gameOverModel;
  }

  [Serializable]
  public class MovingShipStateModel : ShipStateModel {
    public Waypoint toWaypoint;
    public float speed;

    /// <summary>
    /// Properties as well, so they are runtime values and are not serialized.
    /// </summary>
    public BezierSpline Spline { get; set; }
    public float Distance { get; set; }
  }

  [Serializable]
  public class PauseShipStateModel : ShipStateModel {
    public enum WaitForType {
      Time,
      RotationFinished
    }

    public WaitForType waitFor;
    public float pauseDelay;
  }

  [Serializable]
  public class PlayerControlShipStateModel : ShipStateModel {
  }

  [Serializable]
  public class RotatingShipStateModel : ShipStateModel {
    public Targeting targeting;
    public Direction direction;
    public float angle;
    public float speed;
  }

  [Serializable]
  public class ShieldShipStateModel : ShipStateModel {
    public bool shield;
  }

  [Serializable]
  public class ShootShipStateModel : ShipStateModel {
    public string weaponName;
    public int tier;
    public bool shooting;
  }

  [Serializable]
  public class SquadronShipStateModel : ShipStateModel {
    public SquadronView squadron;
  }
}
