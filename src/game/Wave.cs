/*
 * A wave that hands out squadrons one at a time. After initialization it adds the first squadron
 * prefab's SquadronView under the squadron manager. Each time that squadron signals it is done,
 * the next one is added, until every entry has been used. The wave then dispatches
 * waveClearedSignal and deactivates itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace dorroVia.renvoVik.game
{
  public class Wave : LateView
  {
    private int _squadronsLeft;
    private int _currentSquadron;

    [System.Serializable]
    public class SquadronTemplate
    {
      public GameObject squadronPrefab;
    }

    public List<SquadronTemplate> squadrons;

    public Signal<Wave> waveClearedSignal = new Signal<Wave>();
    public bool signalCleared = true;
    public bool main = true;

    [Inject]
    public SquadronManagerView squadronManager
    {
      get;
      set;
    }

    private void OnEnable()
    {
      // Counters reset on each enable, so a re-enabled wave starts again from its first squadron.
      _squadronsLeft = squadrons.Count;
      _currentSquadron = 0;
    }

    protected override void Start()
    {
      base.Start();

      Init(true);
    }

    protected override void FinishInit(bool init) {
      base.FinishInit (init);
      // The first squadron is created only once initialization has finished.
      NextSquadron ();
    }

    private void onSquadronNext(SquadronView squadron)
    {
      // Unsubscribing from the finished squadron means each squadron advances the wave once.
      squadron.squadronNextSignal.RemoveListener(onSquadronNext);
      NextSquadron();
    }

    private void NextSquadron()
    {
      // An empty list clears the wave on the first call, before the modulo below could divide by
      // zero.
      if (_squadronsLeft <= 0)
      {
        waveClearedSignal.Dispatch(this);
        this.gameObject.SetActive(false);
      }
      else
      {
        var squadron = squadrons[_currentSquadron];
        // With 2 squadrons the wave adds index 0, then 1, and then clears. The wrap back to 0
        // happens just as _squadronsLeft reaches 0, so it is not used within one pass.
        _currentSquadron = (_currentSquadron + 1) % squadrons.Count;

        var squadronView = Utils.AddChild<SquadronView>(squadronManager.gameObject, squadron.squadronPrefab.GetComponent<SquadronView>());
        squadronView.squadronNextSignal.AddListener(onSquadronNext);
        _squadronsLeft--;
      }
    }
  }
}
