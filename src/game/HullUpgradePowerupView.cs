/*
 * Powerup that raises the ship's hitpoint upgrade and restores the same amount of hitpoints before
 * the shared collection step.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class HullUpgradePowerupView : PowerupView
  {
    [SerializeField]
    private HullUpgradePowerupModel _model;
    public override SpaceObjectModel Model { get { return _model; } }

    protected override void OnSpawned()
    {
      base.OnSpawned();
    }

    protected override void CollectPowerup(PlayerShipView ship)
    {
      // Increase HP upgrade
      ship.Model.hullSettings.HitpointsUpgrade += _model.hullUpgradeAmount;
      // The added amount is also given back as current hitpoints.
      ship.Repair(_model.hullUpgradeAmount);

      // Hit forward to the base function
      base.CollectPowerup(ship);
    }
  }
}
