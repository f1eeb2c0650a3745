/*
 * Spawns model.count space objects from the pool named after their type, the first after
 * startDelay and the rest every delay seconds. Spawned ships start in the Waypoint's first state
 * and join SquadronName.
 */
using PathologicalGames;
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  [RequireComponent(typeof(Waypoint))]
  public class SpawnerView : View {
    public SpawnerModel model;
    public string SquadronName { get; set; }

    private bool _ready;
    private Waypoint _waypoint;
    private int _spawnsLeft;
    private float _ctr;

    protected override void Start() {
      base.Start();
      _waypoint = this.GetComponent<Waypoint>();
    }

    void OnEnable() {
      // Only the spawn count is restored on enable.
      _spawnsLeft = model.count;
    }

    void FixedUpdate() {
      if (!_ready && _ctr >= model.startDelay) {
        _ready = true;
        // Preloading the counter with delay makes the first spawn happen in this same step.
        _ctr = model.delay;
      }
      
      if (_ready && _spawnsLeft > 0 && _ctr >= model.delay) {
        var so = PoolManager.Pools[model.so.Model.SpaceObjectType.ToString()].Spawn(model.so.name, transform.position, Quaternion.Euler(0, 0, model.angle)).GetComponent<SpaceObjectView>();
        if (so is ShipView) {
          var ship = so as ShipView;
          ship.SetState(_waypoint.states.FirstOrDefault());
          (ship.Model as ShipModel).squadronName = SquadronName;
        }
        _spawnsLeft--;
        _ctr = 0;
      } else {
        _ctr += Time.fixedDeltaTime;
      }
    }
  }
}
