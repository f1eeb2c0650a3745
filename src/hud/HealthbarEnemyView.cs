/*
 * Draws a screen-space health and shield bar that follows one space object. SetView binds the bar
 * to the object's view, sizes it and subscribes to damage and despawn. Update then sets each
 * fill's width from the remaining fraction and moves the bar to the object's screen point. Damage
 * flashes the matching fill. When the tracked object despawns, the bar goes back to the
 * "Healthbars" pool, and OnDespawned drops the subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using dorroVia.renvoVik.game;
using dorroVia.Common;
using PathologicalGames;

namespace dorroVia.renvoVik.hud
{
    [RequireComponent(typeof(RectTransform))]
    public class HealthbarEnemyView : MonoBehaviour
    {
        private RectTransform _t;
        private SpaceObjectView _view;
        private TweenImageColor _tweenHealth;
        private TweenImageColor _tweenShield;
        
        // Cached for performance
        private RectTransform _rectHealth;
        private RectTransform _rectShields;
        private Camera _camera;

        public GameObject fillHealth;
        public GameObject fillShield;

        private void Awake()
        {
            _t = GetComponent<RectTransform>();
            _tweenHealth = fillHealth.GetComponent<TweenImageColor>();
            _tweenShield = fillShield.GetComponent<TweenImageColor>();
            _rectHealth = fillHealth.GetComponent<RectTransform>();
            _rectShields = fillShield.GetComponent<RectTransform>();
        }

        private void OnSpawned()
        {
        }

        private void OnDespawned()
        {
            _view.spaceObjectDamagedSignal.RemoveListener(onSpaceObjectDamaged);
			_view.spaceObjectDespawnedSignal.RemoveListener(onSpaceObjectDespawned);
        }

        public void SetView(SpaceObjectView view)
        {
            _view = view;
            _view.spaceObjectDamagedSignal.AddListener(onSpaceObjectDamaged);
            _view.spaceObjectDespawnedSignal.AddListener(onSpaceObjectDespawned);
            // Width is twice the max hitpoints, kept within 50..200: 40 hitpoints give 80, 10 give
            // 50 and 150 give 200. Height is fixed at 10.
            _t.sizeDelta = new Vector2(Mathf.Clamp(view.Model.hullSettings.HitpointsMax * 2f, 50f, 200f), 10f);

            _tweenShield.Reset();
            _tweenHealth.Reset();

            _camera = Camera.main;
        }

        private void onSpaceObjectDamaged(SpaceObjectModel model, float damageShields, float damageHitpoints)
        {
            // The signals carry a model, so only events for the tracked object are acted on.
            if (model == _view.Model)
            {
                // A flash that is already playing is not restarted by further hits.
                if (damageShields > 0f && !_tweenShield.IsPlaying)
                {
                    _tweenShield.ResetAndPlay();
                }

                if (damageHitpoints > 0f && !_tweenHealth.IsPlaying)
                {
                    _tweenHealth.ResetAndPlay();
                }
            }
        }

        private void onSpaceObjectDespawned(SpaceObjectModel model)
        {
            if (model == _view.Model)
            {
				PoolManager.Pools["Healthbars"].Despawn(transform);
            }
        }

        private void Update()
        {
            float health = Mathf.Clamp01(_view.Model.hullSettings.HitpointsLeft / _view.Model.hullSettings.HitpointsMax);
            // The fill is scaled by moving its right anchor: half the hitpoints left gives
            // anchorMax.x 0.5.
            _rectHealth.anchorMax = new Vector2(health, 1.0f);

            float shields = 0f;
            // Objects without shields keep an empty shield fill instead of dividing by zero.
            if (_view.Model.hullSettings.ShieldsMax > 0f)
            {
                shields = Mathf.Clamp01(_view.Model.hullSettings.ShieldsLeft / _view.Model.hullSettings.ShieldsMax);
            }

            _rectShields.anchorMax = new Vector2(shields, 1.0f);

            _t.position = _camera.WorldToScreenPoint(_view.transform.position);
        }
    }
}
