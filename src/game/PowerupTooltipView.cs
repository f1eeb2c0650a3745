/*
 * Places a pooled tooltip label over a collected powerup and restarts its position tween, color
 * tween and destroy timer. Awake caches these components from the same GameObject, so SetPowerup
 * must not run before Awake.
 */
namespace dorroVia.renvoVik.game
{
  using dorroVia.Common;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class PowerupTooltipView : View
  {
    private RectTransform _t;
    private TweenDeltaRectPosition _tweenPosition;
    private TweenTextColor _tweenColor;
    private TimedDestroyView _timedDestroyedView;
    private UnityEngine.UI.Text _text;

    protected override void Awake()
    {
      base.Awake();
      _t = GetComponent<RectTransform>();
      _text = GetComponent<UnityEngine.UI.Text>();
      _tweenPosition = GetComponent<TweenDeltaRectPosition>();
      _tweenColor = GetComponent<TweenTextColor>();
      _timedDestroyedView = GetComponent<TimedDestroyView>();
    }

    public void SetPowerup(PowerupModel model)
    {
      // Projects the powerup's world position to screen coordinates through the main camera.
      _t.position = Camera.main.WorldToScreenPoint(model.Position);
      _text.text = model.tooltip;
      _text.color = model.textColor;
      // Resetting all three components lets a reused pooled instance play again from the start.
      _tweenPosition.Reset();
      _tweenColor.Reset();
      _timedDestroyedView.Reset();
    }
  }
}
