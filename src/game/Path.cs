/*
 * Path sums how many ships its spawners will create and gives those spawners a squadron name. Both
 * cover spawners anywhere below it, inactive ones included, and skip spawners of non-ship objects.
 */
using System.Linq;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class Path : MonoBehaviour
  {
    // The ships the spawners of this path will spawn
    public int EnemiesSpawned
    {
      get { return GetComponentsInChildren<SpawnerView>(true).Where(x => x.model.so is ShipView).Sum(x => x.model.count); }
    }

    public void SetSquadronName(string squadronName)
    {
      foreach (var spawner in GetComponentsInChildren<SpawnerView>(true))
      {
        if (spawner.model.so is ShipView) spawner.SquadronName = squadronName;
      }
    }
  }
}
