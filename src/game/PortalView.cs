/*
 * Portal view that shows its shield while enemies are present. Between spawn and despawn it
 * listens to the spawned and despawned signals and counts enemy space objects. It turns the shield
 * on for each enemy added and off when the count returns to zero. The count is cleared on despawn.
 */
using UnityEngine;
using ParticlePlayground;
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class PortalView : ShipView
  {
    [SerializeField]
    private PortalModel _model;

    public override SpaceObjectModel Model
    {
      get
      {
        return _model;
      }
    }

    public PlaygroundParticlesC shieldParticlesPrefab;

    private int _enemyCount;

    [Inject]
    public SpaceObjectSpawnedSignal shipSpawnedSignal
    {
      get;
      set;
    }

    [Inject]
    public SpaceObjectDespawnedSignal shipDespawnedSignal
    {
      get;
      set;
    }

    protected override void OnSpawned()
    {
      base.OnSpawned();

      shipSpawnedSignal.AddListener(onShipSpawned);
      shipDespawnedSignal.AddListener(onShipDespawned);
    }

    protected override void OnDespawned()
    {
      shipSpawnedSignal.RemoveListener(onShipSpawned);
      shipDespawnedSignal.RemoveListener(onShipDespawned);
      // Resetting the count means a respawned portal starts with no enemies counted.
      _enemyCount = 0;

      base.OnDespawned();
    }

    private void onShipSpawned(SpaceObjectModel somodel)
    {
      if (somodel.SpaceObjectType == SpaceObjectTypeEnum.Enemy)
        AddEnemy(somodel.View.gameObject);
    }

    private void onShipDespawned(SpaceObjectModel somodel)
    {
      if (somodel.SpaceObjectType == SpaceObjectTypeEnum.Enemy)
        RemoveEnemy(somodel.View.gameObject);
    }

    public void AddEnemy(GameObject enemy)
    {
      _enemyCount++;
      this.shield.SetActive(true);
    }

    public void RemoveEnemy(GameObject enemy)
    {
      // Clamped at zero, so a despawn seen without its spawn cannot make the count negative; a
      // count of 0 stays 0 and the shield turns off.
      _enemyCount = Mathf.Max(_enemyCount - 1, 0);

      if (_enemyCount == 0)
        this.shield.SetActive(false);
    }
  }
}
