/*
 * Drives the player's health and shield bars. Every frame it sets each fill's right anchor to the
 * remaining fraction, and on damage to the player it flashes the matching fill with a color tween.
 * Start caches the components before it adds the damage listener, and OnDestroy removes that
 * listener.
 */
namespace dorroVia.renvoVik.hud
{
  using dorroVia.renvoVik.game;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class HealthbarView : View
  {
    [Inject(SpaceObjectTypeEnum.Player)]
    public SpaceObjectModel PlayerModel { get; set; }

    [Inject]
    public SpaceObjectDamagedSignal spaceObjectDamagedSignal { get; set; }

    private Common.TweenImageColor _tweenHealth;
    private Common.TweenImageColor _tweenShield;
    private RectTransform _rectHealth;
    private RectTransform _rectShields;

    public SpaceObjectTypeEnum spaceObjectType;
    public GameObject fillHealth;
    public GameObject fillShield;

    protected override void Start()
    {
      base.Start();
      _tweenHealth = fillHealth.GetComponent<Common.TweenImageColor>();
      _tweenShield = fillShield.GetComponent<Common.TweenImageColor>();
      _rectHealth = fillHealth.GetComponent<RectTransform>();
      _rectShields = fillShield.GetComponent<RectTransform>();
      spaceObjectDamagedSignal.AddListener(onSpaceObjectDamaged);
    }

    protected override void OnDestroy()
    {
      spaceObjectDamagedSignal.RemoveListener(onSpaceObjectDamaged);
      base.OnDestroy();
    }

    /// <summary>
    /// Damage is matched to the player by reference to the injected model. A tween that is already
    /// playing is not restarted, so repeated hits inside one flash do not extend it.
    /// </summary>
    void onSpaceObjectDamaged(SpaceObjectModel model, float damageShields, float damageHitpoints)
    {
      if (model == PlayerModel)
      {
        if (damageShields > 0 && !_tweenShield.IsPlaying)
        {
          _tweenShield.ResetAndPlay();
        }

        if (damageHitpoints > 0 && !_tweenHealth.IsPlaying)
        {
          _tweenHealth.ResetAndPlay();
        }
      }
    }

    void Update()
    {
      // Gives the remaining fraction of hitpoints. For example, 30 of 120 left gives anchorMax.x
      // 0.25, so the fill spans a quarter of its parent.
      var health = PlayerModel.hullSettings.HitpointsLeft / PlayerModel.hullSettings.HitpointsMax;
      _rectHealth.anchorMax = new Vector2(health, 1);
      // A hull with no shield capacity shows an empty shield bar instead of dividing by zero.
      var shields = PlayerModel.hullSettings.ShieldsMax > 0 ? PlayerModel.hullSettings.ShieldsLeft / PlayerModel.hullSettings.ShieldsMax : 0;
      _rectShields.anchorMax = new Vector2(shields, 1);
    }
  }
}
