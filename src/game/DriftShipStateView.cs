/*
 * Drift state: on activation it swaps in a random speed from the model's range and saves the old
 * speed. Each physics step it aims the ship one unit downward until the model's time has passed,
 * then switches to a despawn state. The saved speed is restored when the object is disabled.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System;

namespace dorroVia.renvoVik.game
{
	public class DriftShipStateView : ShipStateView {
		private float _speedOld;
    private float _speed;
    private float _ctr;

    [SerializeField]
    private DriftShipStateModel _model;
    public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
				_model = (DriftShipStateModel)value;
			}
		}

		protected override void OnEnable() {
			base.OnEnable ();
      _speedOld = _ship.shipModel.speed;
      _ship.shipModel.speed = UnityEngine.Random.Range(_model.speedRange.x, _model.speedRange.y);
      _ctr = 0;
    }

		protected override void OnDisable()
    {
      _ship.shipModel.speed = _speedOld;
			base.OnDisable ();
		}

    private bool HasReachedWaypoint()
    {
      return _ctr >= _model.time;
    }

    private void FixedUpdate()
    {
      if (HasReachedWaypoint()) {
        _ship.SetState(new DespawnShipStateModel());
      }
      else
      {
        _ctr += Time.fixedDeltaTime;
        // The target is always one unit below the current position, so the ship keeps heading down
        // at whatever rate ShipView's movement easing gives it.
        _ship.Move(_ship.Model.Position + new Vector2(0, -1));
      }
    }

	}
}
