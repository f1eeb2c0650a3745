using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class ShieldUpgradePowerupView : PowerupView
  {
    [SerializeField]
    private ShieldUpgradePowerupModel _model;
    public override SpaceObjectModel Model { get { return _model; } }

    protected override void CollectPowerup(PlayerShipView ship)
    {
      // Add shield upgrade amount
      ship.Model.hullSettings.ShieldsUpgrade += _model.shieldUpgradeAmount;

      // Hit forward to the base function
      base.CollectPowerup(ship);
    }
  }
}
