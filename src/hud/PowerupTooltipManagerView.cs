/*
 * Shows a tooltip for each collected powerup by spawning an instance from the "PowerupTooltips"
 * pool and passing it the powerup model. The listener is added in Start and removed in OnDestroy.
 */
namespace dorroVia.renvoVik.hud
{
  using dorroVia.renvoVik.game;
  using PathologicalGames;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class PowerupTooltipManagerView : View
  {
    [Inject]
    public CollectPowerupSignal collectPowerupSignal { get; set; }

    protected override void Start()
    {
      base.Start();
      collectPowerupSignal.AddListener(onCollectPowerupSignal);
    }

    protected override void OnDestroy()
    {
      collectPowerupSignal.RemoveListener(onCollectPowerupSignal);
      base.OnDestroy();
    }

    private void onCollectPowerupSignal(PowerupModel model)
    {
      // Pool instances are reused, which is why PowerupTooltipView.SetPowerup resets its tweens
      // and timer.
      var t = PoolManager.Pools["PowerupTooltips"]
                         .Spawn("PowerupTooltip");
      PowerupTooltipView view = t.GetComponent<PowerupTooltipView>();
      view.SetPowerup(model);
    }
  }
}
