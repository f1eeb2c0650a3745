/*
 * Base for pooled bullets driven as a state machine. Shoot enters warmup, or cooloff when not
 * shooting, and the states then chain warmup to fire to cooloff to DestroyBulletState, which calls
 * Despawn to return the bullet to the "Bullets" pool. Explode keeps at most one pooled explosion
 * per bullet. While that explosion lives, Explode reuses it by moving it and restarting its timer.
 * The bullet drops its reference when the explosion's timer signals destruction.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public abstract class BulletView : StateContextView {
    private DestroyBulletState _destroyState = new DestroyBulletState();

    Transform _explosion;
    
    public int Layer { get; set; }
    public Transform Source { get; set; }
    public float Lifetime { get; set; }
    
    [Inject]
    public SpaceObjectManagerView soManager { get; set; }
    public List<WeaponManager> subWeapons { get; set; }
    
    public abstract WarmupBulletState WarmupState { get; }
    public abstract CooloffBulletState CooloffState { get; }
    public abstract FireBulletState FireState { get; }

    public abstract BulletModel Model { get; }
    public DestroyBulletState DestroyState {
      get { return _destroyState; }
    }
    
    protected override void Awake() {
      base.Awake();
      // Child WeaponManagers are gathered once here; the fire state starts and stops them on every
      // shot.
      subWeapons = Utils.FindAllChildrenRecursively<WeaponManager>(transform);
    }

    public void Despawn() {
      // Unhooks from the explosion first, so the explosion finishes its own timer without calling
      // back into a bullet already back in its pool.
      CleanupExplosion();
      PoolManager.Pools["Bullets"].Despawn(transform);
    }
    
    public virtual void Shoot(Transform source, int layer, float time, bool shooting) {
      Init();
      Source = source;
      Layer = layer;

      if (shooting) {
        SetState(WarmupState);
      } else {
        SetState(CooloffState);
      }
    }

    public void Explode(Vector3 position, Quaternion rotation) {
      if (Model.explosion != null && _explosion == null) {
        _explosion = PoolManager.Pools["Explosions"].Spawn(Model.explosion, position, rotation);
        _explosion.GetComponent<TimedDestroyView>().destroyedSignal.AddListener(onExplosionDestroyed);
      } else if (_explosion != null) {
        _explosion.position = position;
        _explosion.rotation = rotation;
        _explosion.GetComponent<TimedDestroyView>().Reset();
      }
    }

    void onExplosionDestroyed() {
      CleanupExplosion();
    }

    void CleanupExplosion() {
      if (_explosion != null) {
        _explosion.GetComponent<TimedDestroyView>().destroyedSignal.RemoveListener(onExplosionDestroyed);
        _explosion = null;
      }
    }
  }
}
