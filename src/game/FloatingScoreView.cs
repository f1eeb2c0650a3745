/*
 * Places a pooled floating score label over a world point and styles it from a shared range model.
 * The score is mapped to a 0..1 fraction, and that fraction sets the label's colour, lifetime and
 * scale. SetScore re-arms the position, colour and timed-destroy tweens on every call, so a reused
 * instance starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using dorroVia.Common;

namespace dorroVia.renvoVik.game
{
    public class FloatingScoreView : View
    {
        private RectTransform _t;
        private TweenDeltaRectPosition _tweenPosition;
        private TweenTextColor _tweenColor;
        private TimedDestroyView _timedDestroyedView;
        private Text _text;
        private FloatingScoreModel _model;

        protected override void Awake()
        {
            base.Awake();

            _t = GetComponent<RectTransform>();
            _text = GetComponent<Text>();
            _tweenPosition = GetComponent<TweenDeltaRectPosition>();
            _tweenColor = GetComponent<TweenTextColor>();
            _timedDestroyedView = GetComponent<TimedDestroyView>();
        }

        public void SetScore(FloatingScoreManagerModel managerModel, int score, Vector2 position)
        {
            _t.position = Camera.main.WorldToScreenPoint(position);
            _text.text = score.ToString();
            _tweenPosition.Reset();

            // This is the score's fraction within scoreMin..scoreMax: with min 10, max 110 and
            // score 60 it is 0.5. It is not clamped here, but Color.Lerp and Mathf.Lerp clamp it
            // to 0..1.
            float v = (score - managerModel.scoreMin) / (managerModel.scoreMax - managerModel.scoreMin);
            _tweenColor.colorFrom = Color.Lerp(managerModel.colorMin, managerModel.colorMax, v);
            _tweenColor.Reset();

            _timedDestroyedView.duration = Mathf.Lerp(managerModel.durationMin, managerModel.durationMax, v);
            _timedDestroyedView.Reset();

            float s = Mathf.Lerp(managerModel.sizeMin, managerModel.sizeMax, v);
            _t.localScale = Vector3.one * s;
        }
    }
}
