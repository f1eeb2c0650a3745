/*
 * LevelManagerView shows one of its level objects and tracks that level's main waves, including
 * inactive ones. When the last tracked main wave reports cleared, it dispatches
 * AllWavesClearedSignal.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class LevelManagerView : View
  {
    public List<GameObject> levels;

    [Inject]
    public AllWavesClearedSignal allWavesClearedSignal { get; set; }

    private List<Wave> _mainWaves = new List<Wave>();

    // Activates the level named levelName (the others are hidden) and follows its main waves
    public void StartLevel(string levelName)
    {
      var level = levels.Find(x => x.name == levelName);
      // levelName must match a level, since Find returns null otherwise and this line would throw.
      foreach (var wave in level.GetComponentsInChildren<Wave>(true))
      {
        if (!wave.main) continue;
        _mainWaves.Add(wave);
        wave.waveClearedSignal.AddListener(onWaveCleared);
      }
      levels.ForEach(x => x.SetActive(x == level));
    }

    private void onWaveCleared(Wave wave)
    {
      wave.waveClearedSignal.RemoveListener(onWaveCleared);
      // Remove returns false for a wave that is not tracked, so a repeated clear cannot dispatch
      // twice.
      if (_mainWaves.Remove(wave) && _mainWaves.Count == 0) allWavesClearedSignal.Dispatch();
    }
  }
}
