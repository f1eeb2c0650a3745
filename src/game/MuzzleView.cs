/*
 * Shows one of three particle-alpha tweens for a weapon muzzle (warmup, fire or cooloff) and hides
 * the others. Fire records the state, switches on only the matching tween object and hands it the
 * duration. Passing None hides all three.
 */
using dorroVia.Common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public class MuzzleView : View
    {
        public enum MuzzleState
        {
            None,
            Warmup,
            Fire,
            Cooloff
        }

        private MuzzleState _state = MuzzleState.None;

        public TweenParticlesAlpha tweenWarmup;
        public TweenParticlesAlpha tweenFire;
        public TweenParticlesAlpha tweenCooloff;
        public GameObject muzzle;

        private void OnEnable()
        {
            // Each enable starts with all tweens hidden and the muzzle object off.
            Fire(MuzzleState.None, 0f);
            if (muzzle != null)
            {
                muzzle.SetActive(false);
            }
        }

        public void Fire(MuzzleState muzzleState, float duration)
        {
            // Repeating a non-None state is ignored, so a running tween is not restarted. None
            // always passes so that it can clear everything.
            if (_state == muzzleState && muzzleState != MuzzleState.None)
            {
                return;
            }

            _state = muzzleState;

            tweenWarmup.gameObject.SetActive(false);
            tweenFire.gameObject.SetActive(false);
            tweenCooloff.gameObject.SetActive(false);

            TweenParticlesAlpha tween = null;
            if (muzzleState == MuzzleState.Warmup)
            {
                tween = tweenWarmup;
            }
            if (muzzleState == MuzzleState.Fire)
            {
                tween = tweenFire;
            }
            if (muzzleState == MuzzleState.Cooloff)
            {
                tween = tweenCooloff;
            }

            if (tween != null)
            {
                tween.gameObject.SetActive(true);
                tween.time = duration;
            }
        }
    }
}
