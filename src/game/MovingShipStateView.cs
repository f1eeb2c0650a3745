/*
 * Moving state: on activation it optionally overrides the ship's speed and sets total travel time
 * to spline length divided by speed. Each physics step it aims the ship at the spline point for
 * elapsed over total time. When time runs out it enters the first state of the model's destination
 * waypoint. The previous speed is restored on disable.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Linq;

namespace dorroVia.renvoVik.game
{
	public class MovingShipStateView : ShipStateView {
    private float _progress;
    private float _distance;
    private float _timeTotal;
    private float _ctr;
    private float _speedOld;

    [SerializeField]
    private MovingShipStateModel _model;
    public override ShipStateModel Model {
			get {
				return _model;
			}
			set {
				_model = (MovingShipStateModel)value;
			}
		}

		protected override void OnEnable() {
			base.OnEnable ();

      _speedOld = _ship.shipModel.speed;
      if (_model.speed != 0) _ship.shipModel.speed = _model.speed;
      // For example, a distance of 10 at speed 5 gives a total of 2 seconds.
      _timeTotal = _model.Distance / _ship.shipModel.speed;
      _ctr = 0;
		}

		protected override void OnDisable()
    {
      _ship.shipModel.speed = _speedOld;
			base.OnDisable ();
		}

    private bool HasReachedWaypoint()
    {
      return _ctr >= _timeTotal;
    }

    private void FixedUpdate()
    {
      if (HasReachedWaypoint()) {
        // FirstOrDefault gives null for a destination with no states, and SetState then leaves
        // every state inactive.
        _ship.SetState (_model.toWaypoint.states.FirstOrDefault ());
			} else {
        Move(Time.fixedDeltaTime);
			}
    }

    private void Move(float dt)
    {
      // Lerp clamps to 0..1, so 1 second into a 2-second trip samples the spline at parameter 0.5.
      _progress = Mathf.Lerp(0, 1, _ctr / _timeTotal);
      Vector2 position = Utils.ToVector2(_model.Spline.GetPoint(_progress));
      _ship.Move(position);

      _ctr += Time.fixedDeltaTime;
    }
	}
}
