/*
 * Shared ship behavior: at Awake it collects child thrusters, state objects and weapons. Each
 * physics step it eases the rigidbody toward a target position, turns according to the current
 * rotation model and eases the mesh tilt. States drive it through Move, Rotate, SetState and the
 * weapon calls, which mostly write into the ShipModel that FixedUpdate reads. Spawning starts a
 * timed shield and resets weapons; despawning stops fire and clears rotation. Damage is skipped
 * while the shield object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public abstract class ShipView : SpaceObjectView
  {
    protected List<ThrusterView> _thrusters;
    protected List<ShipStateView> _states;
    /// <summary>
    /// While this object is active, Damage is skipped entirely.
    /// </summary>
    public GameObject shield;

    /// <summary>
    /// Dispatched by RotateByAngle whenever the remaining angle fits in one step, so it can fire
    /// again on each later step while the ship stays on target.
    /// </summary>
    public Signal rotationCompletedSignal = new Signal();

    public ShipModel shipModel
    {
      get
      {
        // Cast with as, so a model of another type gives null here.
        return this.Model as ShipModel;
      }
    }

    [Inject]
    public UpgradeWeaponSignal upgradeWeaponSignal
    {
      get;
      set;
    }

    protected override void Awake()
    {
      base.Awake();

      _thrusters = Utils.FindAllChildrenRecursively<ThrusterView>(this.transform);
      // States are gathered once, so SetState only knows states that were children at Awake.
      _states = Utils.FindAllChildrenRecursively<ShipStateView>(this.transform);
      shipModel.Weapons = Utils.FindAllChildrenRecursively<WeaponManager>(this.transform);

      // The first weapon child becomes the active weapon, when there is one.
      if (shipModel.Weapons.Count > 0)
        SwitchWeapon(shipModel.Weapons[0].name);
    }

    protected override void OnSpawned()
    {
      base.OnSpawned();

      EnableShields();
      // Targets the current position so the respawned ship holds still instead of moving toward an
      // earlier target.
      shipModel.TargetPosition = this.Model.Position;
      shipModel.Weapons.ForEach(x =>
      {
        x.Reset();
      });
    }

    protected override void OnDespawned()
    {
      StopFire();
      // Restores the mesh's starting orientation so a reused ship is not left tilted.
      shipModel.tiltSettings.shipMesh.localRotation = shipModel.tiltSettings.StartRotation;
      // Clearing the rotation model stops a reused ship from turning toward an earlier target.
      shipModel.rotationSettings.Model = null;

      base.OnDespawned();
    }

    public void Rotate(RotatingShipStateModel model)
    {
      shipModel.rotationSettings.Model = model;
    }

    public void Move(Vector2 position)
    {
      shipModel.TargetPosition = position;
    }

    public void StartFire()
    {
      if (shipModel.ActiveWeapon != null)
        shipModel.ActiveWeapon.StartFire();
    }

    public void StopFire()
    {
      if (shipModel.ActiveWeapon != null)
        shipModel.ActiveWeapon.StopFire();
    }

    /// <summary>
    /// A weapon that does not match, or has a negative tier, is deactivated, while a matching
    /// weapon becomes active. If no weapon matches, the previous ActiveWeapon stays set: the loop
    /// deactivates it and the line after the loop turns it back on.
    /// </summary>
    public void SwitchWeapon(string weaponName)
    {
      foreach (var weapon in shipModel.Weapons)
      {
        if (weapon.name == weaponName && weapon.TierId >= 0)
          shipModel.ActiveWeapon = weapon;
        else
          weapon.gameObject.SetActive(false);
      }

      shipModel.ActiveWeapon.gameObject.SetActive(true);
    }

    public void UpgradeWeapon(string weaponName)
    {
      // Moving to a different weapon first resets the current weapon's tier to 0.
      if (!weaponName.Equals(shipModel.ActiveWeapon.name))
        this.SetTier(0);

      var weaponToUpgrade = shipModel.Weapons.Find(x => x.name == weaponName);
      if (weaponToUpgrade != null)
      {
        var tier = weaponToUpgrade.Upgrade();
        // Broadcasts the tier returned by Upgrade along with the ship's model and the weapon name.
        upgradeWeaponSignal.Dispatch(shipModel, weaponToUpgrade.name, tier);
        SwitchWeapon(weaponName);
        shipModel.ActiveWeapon.StartFire();
      }
    }

    public void SetTier(int tier)
    {
      if (shipModel.ActiveWeapon != null)
        shipModel.ActiveWeapon.TierId = tier;
    }

    public void ToggleCollider(bool val)
    {
      // true makes the collider solid, and false turns it into a trigger.
      GetComponent<Collider2D>().isTrigger = !val;
    }

    /// <summary>
    /// Deactivates every state object, then activates the first one whose model has exactly the
    /// runtime type of the given model. A null model or a type with no match leaves no state
    /// active. The model is assigned before SetActive because the state's OnEnable reads it.
    /// </summary>
    public void SetState(ShipStateModel model)
    {
      _states.ForEach(x =>
      {
        x.gameObject.SetActive(false);
      });

      if (model != null)
      {
        var state = _states.Find(x => x.Model.GetType() == model.GetType());

        if (state != null)
        {
          state.Model = model;
          state.gameObject.SetActive(true);
        }
      }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      var svParent = Utils.FindFirstParent<SpaceObjectView>(other.transform);
      // Only player contact counts: the player takes this ship's base hitpoints as damage, and
      // this ship takes the player's.
      if (svParent != null && svParent.Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        svParent.Damage(shipModel.hullSettings.hitpointsBase);
        this.Damage(svParent.Model.hullSettings.hitpointsBase);
      }
    }

    protected override void FixedUpdate()
    {
      base.FixedUpdate();

      var dt = Time.fixedDeltaTime;
      UpdateMovement(dt);
      UpdateRotation(dt);
      UpdateTilt(dt);
    }

    private void UpdateMovement(float dt)
    {
      // Each thruster receives the vector from the ship to its target; from (0,0) toward (3,4)
      // that is (3,4).
      Vector2 force = shipModel.TargetPosition - shipModel.Position;

      foreach (var thruster in _thrusters)
      {
        thruster.Accelerate(force);
      }

      // Each step covers dt/rubberBand of the remaining gap; dt 0.02 with a band of 0.1 covers
      // 20%. Lerp clamps, so a band at or below dt jumps straight to the target.
      Vector3 position = Vector3.Lerp(this.transform.position, shipModel.TargetPosition, dt / shipModel.displacementRubberBand);

      _rigidbody.MovePosition(position);
    }

    private void UpdateTilt(float dt)
    {
      float tiltTarget = 0;

      switch (shipModel.tiltSettings.TiltDirection)
      {
        case Direction.None:
          tiltTarget = 0f;
          break;
        case Direction.Left:
          tiltTarget = -shipModel.tiltSettings.tiltMax;
          break;
        case Direction.Right:
          tiltTarget = shipModel.tiltSettings.tiltMax;
          break;
      }

      // Eases the tilt by tiltSpeed*dt of the gap each step; for example, tilt 0, target 30,
      // tiltSpeed 5 and dt 0.02 give 3.
      shipModel.tiltSettings.Tilt = Mathf.Lerp(shipModel.tiltSettings.Tilt, tiltTarget, shipModel.tiltSettings.tiltSpeed * dt);

      // The clamp keeps the applied tilt within plus or minus tiltMax around the mesh's starting
      // rotation.
      shipModel.tiltSettings.shipMesh.localRotation = shipModel.tiltSettings.StartRotation * Quaternion.Euler(shipModel.tiltSettings.tiltAxis
        * Mathf.Clamp(shipModel.tiltSettings.Tilt, -shipModel.tiltSettings.tiltMax, shipModel.tiltSettings.tiltMax));
    }

    /// <summary>
    /// Virtual so subclasses can add targeting modes; modes not listed here do nothing.
    /// </summary>
    protected virtual void UpdateRotation(float dt)
    {
      var model = shipModel.rotationSettings.Model;

      if (model == null) return;

      float rotationStep = dt * shipModel.rotationSettings.rotationSpeed;

      switch (model.targeting)
      {
        case Targeting.Direction:
          RotateToDirection(model.direction, rotationStep);
          break;
        case Targeting.Velocity:
          // Velocity mode aims at the current target position, offset by the model's angle.
          RotateToPoint(shipModel.TargetPosition, rotationStep, model.angle);
          break;
        case Targeting.Angle:
          RotateToAngle(model.angle, rotationStep);
          break;
      }
    }

    protected void RotateToDirection(Direction direction, float rotationStep)
    {
      if (direction != Direction.None)
      {
        // Left rotates by a positive z angle and Right by a negative one.
        float dir = (direction == Direction.Left ? 1f : -1f);
        this.transform.Rotate(0f, 0f, rotationStep * dir);
      }

      // Sets the tilt to the turning side, or to None when the direction is None.
      shipModel.tiltSettings.TiltDirection = direction;
    }

    protected void RotateToPoint(Vector2 point, float rotationStep, float angleOffset)
    {
      var targetPoint = this.transform.InverseTransformPoint(point);
      // The point is in local space, so the angle is the remaining turn from the ship's up axis.
      // atan2 measures from +x, so 90 is subtracted; a point straight ahead at local (0,1) gives
      // 90 - 90 = 0 before the offset.
      var targetAngle = Mathf.Atan2(targetPoint.y, targetPoint.x) * Mathf.Rad2Deg - 90f + angleOffset;

      RotateByAngle(targetAngle, rotationStep);
    }

    protected void RotateToAngle(float angleTo, float rotationStep)
    {
      // eulerAngles.z lies in 0..360, so the difference can fall outside plus or minus 180; for
      // example, 10 from 350 gives -340, which RotateByAngle wraps to 20.
      float angleCurrent = this.transform.rotation.eulerAngles.z;
      float angle = angleTo - angleCurrent;

      RotateByAngle(angle, rotationStep);
    }

    protected void RotateByAngle(float angle, float rotationStep)
    {
      // Adds or subtracts one full turn so the ship takes the shorter way round.
      if (angle < -180f)
        angle += 360f;
      else if (angle > 180f)
        angle -= 360f;

      // When the remaining angle fits in one step, the ship snaps onto it and signals completion.
      // Otherwise it turns one full step toward it.
      if (Mathf.Abs(angle) < rotationStep)
      {
        this.transform.Rotate(0f, 0f, angle);
        shipModel.tiltSettings.TiltDirection = Direction.None;
        rotationCompletedSignal.Dispatch();
      }
      else
        this.transform.Rotate(0f, 0f, rotationStep * (angle > 0 ? 1 : -1));

      // This uses the angle from before this step's turn, so even after a snap a remaining angle
      // over 1 degree sets a tilt and overrides the None above.
      if (angle < -1f)
        shipModel.tiltSettings.TiltDirection = Direction.Right;
      else if (angle > 1f)
        shipModel.tiltSettings.TiltDirection = Direction.Left;
      else
        shipModel.tiltSettings.TiltDirection = Direction.None;
    }

    public override void Damage(float damage)
    {
      // With no shield, or an inactive one, the damage passes through; an active shield blocks all
      // of it.
      if (this.shield == null || !this.shield.activeSelf)
        base.Damage(damage);
    }

    public void EnableShields()
    {
      if (this.shield != null)
      {
        this.shield.SetActive(true);
        // The shield switches off hullSettings.invulnerabilityTime seconds after this call.
        StartCoroutine(DisableShields());
      }
    }

    /// <summary>
    /// Sets the shield directly with no timer; a pending DisableShields coroutine can still turn it
    /// off later.
    /// </summary>
    public void EnableShields(bool shieldEnabled)
    {
      if (this.shield != null)
        this.shield.SetActive(shieldEnabled);
    }

    private IEnumerator DisableShields()
    {
      yield return new WaitForSeconds(this.shipModel.hullSettings.invulnerabilityTime);
      this.shield.SetActive(false);
    }
  }
}
