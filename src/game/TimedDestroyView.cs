/*
 * Counts physics time and, after duration, dispatches destroyedSignal and despawns itself to
 * poolName. Reset restarts the count, which BulletView uses to reuse a live explosion.
 */
using PathologicalGames;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class TimedDestroyView : View {
    public string poolName;
    public float duration = 3.0f;
    public Signal destroyedSignal = new Signal();

    private float _ctr;

    void FixedUpdate() {
      if (_ctr < duration) {
        _ctr += Time.fixedDeltaTime;
      } else {
        _ctr = 0;
        // Listeners hear the signal before the object leaves for its pool.
        destroyedSignal.Dispatch();
        PoolManager.Pools[poolName].Despawn(transform);
      }
    }

    void OnSpawned() {
      Reset();
    }

    public void Reset() {
      _ctr = 0;
    }
  }
}
