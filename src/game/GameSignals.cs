/*
 * StrangeIoC signal types for game events. Each class exists only to be a distinct injectable type
 * with its payload types. Start, pause and all-waves-cleared carry nothing, while the others carry
 * the affected model and any values.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class StartSignal : Signal {
  }

  public class PauseGameSignal : Signal {
  }

  public class AllWavesClearedSignal : Signal {
  }

  /// <summary>
  /// Carries the whole score model, not just the new value.
  /// </summary>
  public class ScoreChangedSignal : Signal<ScoreModel> {
  }

  public class SpaceObjectSpawnedSignal : Signal<SpaceObjectModel> {
  }

  public class SpaceObjectDespawnedSignal : Signal<SpaceObjectModel> {
  }

  public class SpaceObjectDestroyedSignal : Signal<SpaceObjectModel> {
  }

  public class SpaceObjectMovedSignal : Signal<SpaceObjectModel, Vector2> {
  }

  // Model, shields damage, hit points damage.
  public class SpaceObjectDamagedSignal : Signal<SpaceObjectModel, float, float> {
  }

  // Explosion strength.
  public class ExplosionSignal : Signal<float> {
  }

  public class ShipReachedGoalSignal : Signal<GoalShipStateModel> {
  }

  public class CollectPowerupSignal : Signal<PowerupModel> {
  }

  // Ship, weapon name, new tier.
  public class UpgradeWeaponSignal : Signal<ShipModel, string, int> {
  }
}
