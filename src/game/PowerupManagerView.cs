/*
 * Counts the weapon and repair powerups currently in play by listening to spawn and despawn
 * signals. The loot drop in SpaceObjectView reads these counts so that only one of each exists at
 * a time.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class PowerupManagerView : View
  {
    public int numberOfWeaponPowerups;
    public int numberOfRepairPowerups;

    [Inject]
    public SpaceObjectSpawnedSignal spaceObjectSpawnedSignal { get; set; }
    [Inject]
    public SpaceObjectDespawnedSignal spaceObjectDespawnedSignal { get; set; }

    protected override void Start()
    {
      base.Start();

      // Subscribed in Start, so any spawn signalled before this Start runs is not counted.
      spaceObjectSpawnedSignal.AddListener(onSpaceObjectSpawned);
      spaceObjectDespawnedSignal.AddListener(onSpaceObjectDespawned);
    }

    protected override void OnDestroy()
    {
      spaceObjectSpawnedSignal.RemoveListener(onSpaceObjectSpawned);
      spaceObjectDespawnedSignal.RemoveListener(onSpaceObjectDespawned);

      base.OnDestroy();
    }

    private void onSpaceObjectSpawned(SpaceObjectModel model)
    {
      // Models of neither type leave both counts unchanged.
      if (model is WeaponPowerupModel)
      {
        numberOfWeaponPowerups++;
      }
      else if (model is RepairPowerupModel)
      {
        numberOfRepairPowerups++;
      }
    }

    private void onSpaceObjectDespawned(SpaceObjectModel model)
    {
      if (model is WeaponPowerupModel)
      {
        // Each despawn undoes one spawn's increment, so a spawn followed by a despawn brings the
        // count back to where it was.
        numberOfWeaponPowerups--;
      }
      else if (model is RepairPowerupModel)
      {
        numberOfRepairPowerups--;
      }
    }
  }
}
