using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class Waypoint : MonoBehaviour
  {
    private List<ShipStateModel> _states;

    // The models of the ship states on the direct children, in child order (each clone collects its own)
    public List<ShipStateModel> states
    {
      get
      {
        if (_states == null)
        {
          _states = new List<ShipStateModel>();
          for (int i = 0; i < transform.childCount; i++)
          {
            foreach (var view in transform.GetChild(i).GetComponents<ShipStateModelView>()) _states.Add(view.Model);
          }
        }
        return _states;
      }
    }
  }
}
