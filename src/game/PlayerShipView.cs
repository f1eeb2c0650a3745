/*
 * Player ship view: when the weapon-select signal arrives, it switches to the named weapon and
 * restarts fire. Before the base physics step, it sets the tilt direction from horizontal
 * velocity. It also plays a powerup sound chosen by the powerup's type name.
 */
using dorroVia.renvoVik.hud;
using dorroVia.renvoVik.main;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class PlayerShipView : ShipView
  {
    [SerializeField]
    private PlayerShipModel _model;

    public override SpaceObjectModel Model
    {
      get
      {
        return _model;
      }
    }

    public AudioSource weaponPowerupSound, healthPowerupSound;
    public List<CPSound> powerupSounds;


    [Inject]
    public WeaponSelectSignal weaponSelectSignal
    {
      get;
      set;
    }

    [Inject]
    public OptionsModel optionsModel
    {
      get;
      set;
    }

    protected override void Start()
    {
      base.Start();

      weaponSelectSignal.AddListener(onWeaponSelect);
    }

    protected override void OnDestroy()
    {
      weaponSelectSignal.RemoveListener(onWeaponSelect);

      base.OnDestroy();
    }

    private void onWeaponSelect(string weaponName)
    {
      SwitchWeapon(weaponName);
      // SwitchWeapon only activates the weapon's object, so firing is started again here.
      this.shipModel.ActiveWeapon.StartFire();
    }

    protected override void FixedUpdate()
    {
      // For example, with a threshold of 0.5, velocity x 1 gives Left, -1 gives Right and 0.3
      // gives None.
      if (this.Model.Velocity.x > _model.tiltSpeedThreshold)
        shipModel.tiltSettings.TiltDirection = Direction.Left;
      else if (this.Model.Velocity.x < -_model.tiltSpeedThreshold)
        shipModel.tiltSettings.TiltDirection = Direction.Right;
      else
        shipModel.tiltSettings.TiltDirection = Direction.None;

      base.FixedUpdate();
    }

    public void CollectPowerup(PowerupModel powerupModel)
    {
      // Finds a sound named after the powerup type's enum name; if none matches, nothing plays.
      var sound = this.powerupSounds.Find(x => x.name == powerupModel.powerupType.ToString());
      if (sound != null)
        sound.Play(this.optionsModel.sfxVolume);
    }
  }
}
