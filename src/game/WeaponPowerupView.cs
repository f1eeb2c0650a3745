using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class WeaponPowerupView : PowerupView
  {
    [SerializeField]
    private WeaponPowerupModel _model;
    public override SpaceObjectModel Model { get { return _model; } }

    protected override void CollectPowerup(PlayerShipView ship)
    {
      // Upgrade or initialise weapon
      ship.UpgradeWeapon(_model.weaponName);

      // Hit forward to the base function
      base.CollectPowerup(ship);
    }
  }
}
