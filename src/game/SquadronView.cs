/*
 * A squadron that ends in one of two ways: when as many of its ships have despawned as its child
 * paths report spawned, or when a timer runs out. Ending dispatches squadronNextSignal with the
 * squadron itself, then destroys its game object.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
	public class SquadronView : View {
    private List<Path> _paths;
    private int _shipsLeft;

    public enum TransitionCondition {Elimination, Timer};
    public TransitionCondition transitionCondition;
    public float timer;
    private float _ctr;

    public Signal<SquadronView> squadronNextSignal = new Signal<SquadronView>();

    [Inject]
    public SpaceObjectDespawnedSignal shipDespawnedSignal
    {
      get;
      set;
    }

    protected override void Awake ()
    {
      base.Awake ();

      _paths = Utils.FindAllChildren<Path> (this.transform);
    }

    protected override void Start ()
    {
      base.Start ();

      if (transitionCondition == TransitionCondition.Elimination)
      {
        _shipsLeft = 0;
        // Sums each path's EnemiesSpawned once at Start; paths reporting 3 and 2 mean waiting for
        // 5 despawns.
        _paths.ForEach (x => _shipsLeft += x.EnemiesSpawned);

        // Gives paths this object's name, which onShipDespawned compares with each despawned ship
        // model's squadronName.
        _paths.ForEach (x => x.SetSquadronName (this.name));

        shipDespawnedSignal.AddListener (onShipDespawned);
      }
      else if (transitionCondition == TransitionCondition.Timer)
      {
        _ctr = 0;
      }
    }

    protected override void OnDestroy ()
    {
      shipDespawnedSignal.RemoveListener (onShipDespawned);
      
      base.OnDestroy ();
    }


    private void Destroy()
    {
      // The signal goes out before Destroy, and Object.Destroy itself takes effect later in the
      // frame, so listeners still receive a live squadron.
      squadronNextSignal.Dispatch (this);
      Destroy (this.gameObject);
    }

    private void onShipDespawned(SpaceObjectModel somodel)
    {
      // Non-ship objects and ships from other squadrons are ignored.
      if (somodel is ShipModel && (somodel as ShipModel).squadronName == this.name)
      {
        _shipsLeft--;

        // Uses <= rather than ==, so despawns beyond the expected count also end the squadron.
        if (_shipsLeft <= 0)
          Destroy();
      }
    }

    private void Update()
    {
      if (transitionCondition == TransitionCondition.Timer)
      {
        // Accumulates frame time; with a timer of 5, the squadron ends on the first Update after 5
        // seconds have built up.
        if (_ctr < timer)
          _ctr += Time.deltaTime;
        else
          Destroy ();
      }
    }


	}
}
