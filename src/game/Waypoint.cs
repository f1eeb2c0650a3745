using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class Waypoint : MonoBehaviour
  {
    // The models of the ship states on the direct children, in child order (read live so clones keep their own)
    public List<ShipStateModel> states
    {
      get
      {
        var result = new List<ShipStateModel>();
        for (int i = 0; i < transform.childCount; i++)
        {
          foreach (var view in transform.GetChild(i).GetComponents<ShipStateModelView>()) result.Add(view.Model);
        }
        return result;
      }
    }
  }
}
