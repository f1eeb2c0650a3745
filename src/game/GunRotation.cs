/*
 * Swings an object about its z axis, around the angle it had at Awake, using an animation curve
 * sampled every physics step. A progress value through timespan is worked out for the chosen
 * rotation type: once, loop, ping-pong or random. The curve value at that progress, minus 0.5,
 * scales degrees into an offset. StartRotating and StopRotating gate FixedUpdate, and enabling the
 * component resets it to the curve's start.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public class GunRotation : MonoBehaviour
    {
        public enum RotationType
        {
            Once,
            Loop,
            PingPong,
            Random
        }

        private float _time = 0f;
        private bool _rotating = false;
        private float _startRotation;

        public AnimationCurve curve;
        public RotationType rotationType;
        public float timespan = 1f;
        public float degrees = 15f;

        private void Awake()
        {
            // This runs before OnEnable, so every offset is relative to the authored pose.
            _startRotation = transform.localRotation.eulerAngles.z;
        }

        private void OnEnable()
        {
            Reset();
        }

        private void OnDisable()
        {
            _rotating = false;
        }

        public void StartRotating()
        {
            _rotating = true;
        }

        public void StopRotating()
        {
            _rotating = false;
        }

        public void Reset()
        {
            _time = 0f;
            Rotate(0f);
        }

        private void FixedUpdate()
        {
            if (!_rotating)
            {
                return;
            }

            // Progress uses the time before this step's increment, so the first step after a reset
            // samples the curve at 0.
            float p = CalculateProgress();
            Rotate(p);

            _time += Time.fixedDeltaTime;
        }

        private void Rotate(float p)
        {
            // Subtracting 0.5 centres the swing on the start angle: with degrees 15, a curve value
            // of 1 gives +7.5 and a value of 0 gives -7.5 degrees.
            float v = curve.Evaluate(p) - 0.5f;
            float delta = degrees * v;
            transform.localRotation = Quaternion.Euler(0f, 0f, _startRotation + delta);
        }

        private float CalculateProgress()
        {
            float time = 0f;

            switch (rotationType)
            {
                case RotationType.Once:
                    {
                        // Progress holds at 1, and rotating stops once the timespan is passed.
                        time = Mathf.Min(_time, timespan);

                        if (_time > timespan)
                        {
                            _rotating = false;
                        }
                    }
                    break;
                case RotationType.Loop:
                    {
                        time = _time % timespan;
                    }
                    break;
                case RotationType.PingPong:
                    {
                        // Odd passes run backwards: with timespan 1 and _time 1.25, n is 1 and
                        // progress is 0.75.
                        int n = (int)(_time / timespan);
                        if (n % 2 == 0)
                        {
                            time = _time % timespan;
                        }
                        else
                        {
                            time = timespan - _time % timespan;
                        }
                    }
                    break;
                case RotationType.Random:
                    {
                        // A new, unrelated point on the curve is picked every step, so the motion
                        // jitters rather than sweeps.
                        time = Random.Range(0f, timespan);
                    }
                    break;
            }

            return time / timespan;
        }
    }
}
