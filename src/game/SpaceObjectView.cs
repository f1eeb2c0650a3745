using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.injector.api;
using dorroVia.renvoVik.main;

namespace dorroVia.renvoVik.game
{
  /// <summary>
  /// Pooled space object. Its model is reset on every spawn, and it reports spawn, movement, damage
  /// and destruction through signals.
  /// </summary>
  [RequireComponent(typeof(Rigidbody2D))]
  public abstract class SpaceObjectView : LateView
  {
    protected Rigidbody2D _rigidbody;

    [Inject]
    public IInjectionBinder injectionBinder { get; set; }
    [Inject]
    public SpaceObjectSpawnedSignal spaceObjectSpawnedSignal { get; set; }
    [Inject]
    public SpaceObjectDespawnedSignal spaceObjectDespawnedSignal { get; set; }
    [Inject]
    public SpaceObjectMovedSignal spaceObjectMovedSignal { get; set; }
    [Inject]
    public SpaceObjectDamagedSignal spaceObjectDamagedSignal { get; set; }
    [Inject]
    public SpaceObjectDestroyedSignal spaceObjectDestroyedSignal { get; set; }

    [Inject]
    public PowerupManagerView powerupManager { get; set; }
    [Inject]
    public GameModel gameModel { get; set; }

    public abstract SpaceObjectModel Model { get; }

    protected override void Awake()
    {
      base.Awake();
      _rigidbody = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnSpawned()
    {
      Init(true);

      // Reset comes first, so the position and signal below act on a fresh model for this reuse.
      Model.Reset(gameObject.layer, this);
      _rigidbody.velocity = Vector2.zero;
      Model.Position = transform.position.ToVector2();
      spaceObjectSpawnedSignal.Dispatch(Model);
    }

    protected override void FinishInit(bool init)
    {
      base.FinishInit(init);

      if (init)
      {
        // Make the SpaceObjectModel injectable by its type and by name
        injectionBinder.Bind<SpaceObjectModel>().To(Model).ToName(Model.SpaceObjectType).ToName(name);
      }
    }

    protected virtual void OnDespawned()
    {
      spaceObjectDespawnedSignal.Dispatch(Model);
    }

    public virtual void Damage(float damage)
    {
      if (!Alive) return;
      if (!Model.Vulnerable) return;

      if (Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        // Player damage is scaled by difficulty, e.g. 10 damage at Difficulty 2 with an increment
        // of 0.25 becomes 15.
        damage += damage * gameModel.Difficulty * gameModel.enemyDamageIncrement;
      }

      // Keep any damage left over to hit the hitpoints if there's enough to take out the shields first
      float shieldsDamage = 0;
      float hitpointsDamage = 0;
      // Shields soak damage first; e.g. 15 damage against 4 shields costs 4 shields and 11
      // hitpoints.
      if (Model.hullSettings.ShieldsLeft >= damage)
      {
        // Shields have enough for all damage to go there with none left over
        shieldsDamage = damage;
      }
      else
      {
        // Only some of the damage can be taken by the shields
        shieldsDamage = Model.hullSettings.ShieldsLeft;
        hitpointsDamage = damage - shieldsDamage;
      }

      // Any hit, even one the shields absorb fully, restarts the recharge delay.
      Model.hullSettings.ShieldRechargeDelayLeft = Model.hullSettings.shieldRechargeDelay; // Restart the shields recharge timer
      Model.hullSettings.ShieldsLeft -= shieldsDamage;
      Model.hullSettings.HitpointsLeft -= hitpointsDamage;

      spaceObjectDamagedSignal.Dispatch(Model, shieldsDamage, hitpointsDamage);

      if (Model.hullSettings.HitpointsLeft <= 0)
      {
        Die();
      }
    }

    public virtual void Repair(float repairAmount)
    {
      Model.hullSettings.HitpointsLeft += repairAmount;
    }

    public virtual void Die()
    {
      // Zero hitpoints make Alive false, so later damage on this object returns early.
      Model.hullSettings.HitpointsLeft = 0;
      // Listeners receive the destroyed signal before the object goes back to the pool.
      spaceObjectDestroyedSignal.Dispatch(Model);
      Despawn();

      // Explosion
      if (Model.hullSettings.explosion != null)
      {
        PathologicalGames.PoolManager.Pools["Explosions"].Spawn(Model.hullSettings.explosion, transform.position, transform.rotation);
      }

      DropLoot();
    }

    public void Despawn()
    {
      // The pool is picked by the enum name of the object type, so every type needs a pool with
      // exactly that name.
      PathologicalGames.PoolManager.Pools[Model.SpaceObjectType.ToString()].Despawn(transform);
    }

    private void DropLoot()
    {
      // Loop through the possible items
      foreach (LootModel.LootItem loot in Model.hullSettings.loot.items)
      {
        // Random generator used to check whether this item should drop
        if (Random.value < loot.dropChance)
        {
          // The maximum number of weapon or repair powerups is 1 at 1 time - keep looping until we find something that
          // can spawn
          if (loot.powerup is WeaponPowerupView && powerupManager.numberOfWeaponPowerups > 0) continue;
          if (loot.powerup is RepairPowerupView && powerupManager.numberOfRepairPowerups > 0) continue;

          PathologicalGames.PoolManager.Pools[loot.powerup.Model.SpaceObjectType.ToString()].Spawn(loot.powerup.name, transform.position, Quaternion.identity);
          return;
        }
      }
    }

    protected virtual void FixedUpdate()
    {
      Vector2 lastPosition = Model.Position;
      Model.Position = transform.position.ToVector2();
      // This difference is taken over one physics step and is not divided by time.
      Model.Velocity = lastPosition - Model.Position;
      spaceObjectMovedSignal.Dispatch(Model, Model.Velocity);
    }

    protected virtual void Update()
    {
      // Recharge the shields
      if (Model.hullSettings.ShieldRechargeDelayLeft > 0)
      {
        // Recharge starts only after the delay has run out.
        Model.hullSettings.ShieldRechargeDelayLeft -= Time.deltaTime;
      }
      else if (Model.hullSettings.ShieldsLeft < Model.hullSettings.ShieldsMax)
      {
        Model.hullSettings.ShieldsLeft += Model.hullSettings.shieldsRechargeSpeed * Time.deltaTime;
      }
    }

    public bool Alive { get { return Model.hullSettings.HitpointsLeft > 0; } }
  }
}
