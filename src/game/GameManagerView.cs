/*
 * Switches between game state views found among its children, picking one by the runtime type of
 * the state model, and stores round start and end times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class GameManagerView : View
  {
    public float roundStartTime;
    public float roundEndTime;

    private GameStateView _currentState;
    private List<GameStateView> _states;
    public List<GameStateView> States
    {
      get
      {
        if (_states == null) _states = Utils.FindAllChildren<GameStateView>(transform);
        return _states;
      }
    }

    public IEnumerator SetState(GameStateModel model, float delay)
    {
      // Scaled time, so this wait stalls while Time.timeScale is 0.
      yield return new WaitForSeconds(delay);
      SetState(model);
    }

    public void SetState(GameStateModel model)
    {
      // Only one state view is active at a time.
      if (_currentState != null) _currentState.gameObject.SetActive(false);
      _currentState = States.Find(x => x.Model.GetType() == model.GetType());
      _currentState.Model = model;
      _currentState.gameObject.SetActive(true);
    }
  }
}
