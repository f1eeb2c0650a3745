/*
 * Repair powerup whose heal amount is rolled on each spawn and whose size grows with that amount.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class RepairPowerupView : PowerupView
  {
    [SerializeField]
    private RepairPowerupModel _model;
    public override SpaceObjectModel Model { get { return _model; } }

    public Vector2 scaleRange = new Vector2(0.5f, 1f); // Lower and upper scale multiplier

    protected override void OnSpawned()
    {
      base.OnSpawned();

      _model.repairAmount = Random.Range(_model.repairAmountRange.x, _model.repairAmountRange.y);

      float rangeTotal = _model.repairAmountRange.y - _model.repairAmountRange.x;
      float amountTotal = _model.repairAmount - _model.repairAmountRange.x;
      // Maps the roll to 0..1 within its range. For example, with range 10 to 30 and a roll of 25
      // this gives 15 / 20 = 0.75, and with the default scale range 0.5 to 1 the scale becomes
      // 0.875. A zero-width range falls back to 1, the largest scale.
      float repairAmountNormalised = rangeTotal != 0 ? amountTotal / rangeTotal : 1f;

      transform.localScale = Vector3.one * Mathf.Lerp(scaleRange.x, scaleRange.y, repairAmountNormalised);
    }

    protected override void CollectPowerup(PlayerShipView ship)
    {
      // Repair ship
      ship.Repair(_model.repairAmount);

      // Hit forward to the base function
      base.CollectPowerup(ship);
    }
  }
}
