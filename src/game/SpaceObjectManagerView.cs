/*
 * Keeps a per-layer registry of live space object models, filled and emptied by spawn and despawn
 * signals. The player and enemy lists exist from Awake, and lists for other layers are created on
 * first use.
 */
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class SpaceObjectManagerView : View
  {
    public int layerPlayer;
    public int layerEnemy;
    /// <summary>
    /// Keys are physics layer indices, taken from each model's Layer.
    /// </summary>
    public Dictionary<int, List<SpaceObjectModel>> spaceObjectsByLayer = new Dictionary<int, List<SpaceObjectModel>>();

    [Inject]
    public SpaceObjectSpawnedSignal spaceObjectSpawnedSignal { get; set; }
    [Inject]
    public SpaceObjectDespawnedSignal spaceObjectDespawnedSignal { get; set; }

    protected override void Awake()
    {
      base.Awake();

      // NameToLayer returns -1 for an undefined name; if both names are undefined, the second Add
      // throws on the duplicate key.
      layerPlayer = LayerMask.NameToLayer("Player");
      layerEnemy = LayerMask.NameToLayer("Enemy");

      spaceObjectsByLayer.Add(layerPlayer, new List<SpaceObjectModel>());
      spaceObjectsByLayer.Add(layerEnemy, new List<SpaceObjectModel>());
    }

    protected override void Start()
    {
      base.Start();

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
      Add(model);
    }

    private void onSpaceObjectDespawned(SpaceObjectModel model)
    {
      Remove(model);
    }

    public void Add(SpaceObjectModel model)
    {
      List<SpaceObjectModel> spaceObjects;
      if (!spaceObjectsByLayer.ContainsKey(model.Layer))
      {
        // New layer - add new list for all space objects on that layer
        spaceObjects = new List<SpaceObjectModel>();
        spaceObjectsByLayer.Add(model.Layer, spaceObjects);
      }
      else
      {
        spaceObjects = spaceObjectsByLayer[model.Layer];
      }

      spaceObjects.Add(model);
    }

    public void Remove(SpaceObjectModel model)
    {
      // A layer with no list throws KeyNotFoundException here, while a model not in the list is
      // simply left alone.
      spaceObjectsByLayer[model.Layer].Remove(model);
    }

    public int GetOppositeLayer(int layer)
    {
      // Every layer other than the player's, enemy included, maps to the player layer. For
      // example, with player 8 and enemy 9, layer 8 gives 9, and layers 9 or 0 give 8.
      if (layer == layerPlayer) return layerEnemy;
      return layerPlayer;
    }
  }
}
