/*
 * Pause state: in Time mode it waits pauseDelay seconds and then moves to the waypoint's next
 * state. In RotationFinished mode it first waits for the ship's rotation-completed signal, then
 * waits pauseDelay, then moves on.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class PauseShipStateView : ShipStateView
  {
    [SerializeField]
    private PauseShipStateModel _model;
    public override ShipStateModel Model
    {
      get
      {
        return _model;
      }
      set
      {
        _model = (PauseShipStateModel)value;
      }
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      switch (_model.waitFor) {
        case PauseShipStateModel.WaitForType.Time:
          StartCoroutine (TransitionAfterPause ());
          break;
        case PauseShipStateModel.WaitForType.RotationFinished:
          _ship.rotationCompletedSignal.AddListener (onRotationCompleted);
          break;
      }
    }

    protected override void OnDisable()
    {
      // Only the rotation mode registers a listener, so only it needs removal; coroutines started
      // here stop when the object is deactivated.
      switch (_model.waitFor) {
        case PauseShipStateModel.WaitForType.RotationFinished:
          _ship.rotationCompletedSignal.RemoveListener (onRotationCompleted);
        break;
      }

      base.OnDisable();
    }

    private IEnumerator TransitionAfterPause()
    {
      yield return new WaitForSeconds(_model.pauseDelay);
      Transition ();
    }

    private void onRotationCompleted()
    {
      // Unsubscribes at the first completion, because the ship can fire this signal on consecutive
      // steps and each call would start another delay.
      _ship.rotationCompletedSignal.RemoveListener (onRotationCompleted);
      StartCoroutine (TransitionAfterPause ());
    }
  }
}
