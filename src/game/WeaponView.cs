/*
 * Drives one weapon. It owns the five WeaponState instances and acts as their context, passes the
 * active state the firing flag every frame, and animates the gun's z rotation from the model's
 * settings. StartFire raises the flag only after initialDelay, through a coroutine. StopFire
 * lowers the flag at once and tells the active state. The states call back into FireMuzzle, the
 * gun rotation methods and MagazineLeft, and they read model, the sounds and optionsModel.
 */
using System;
using System.Collections;
using dorroVia.Common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public class WeaponView : StateContextView
    {
        /// <summary>
        /// Each weapon keeps its own state objects, and these are reused on every cycle.
        /// </summary>
        private WarmupWeaponState _warmupState = new WarmupWeaponState();
        private ReloadWeaponState _reloadState = new ReloadWeaponState();
        private ReadyWeaponState _readyState = new ReadyWeaponState();
        private FireWeaponState _fireState = new FireWeaponState();
        private CooloffWeaponState _cooloffState = new CooloffWeaponState();

        private bool _init = false;
        private bool _isFiring = false;

        private float _time = 0f;
        private bool _rotating = false;
        private float _startRotation;

        private MuzzleView _muzzleExplosion;
        private IEnumerator _delayedStartFire;

        public WeaponModel model;
        public MuzzleView muzzleExplosion;
        public CPSound warmupSound;
        public bool stopFireSound;
        public CPSound fireSound;
        public CPSound cooloffSound;
        public float initialDelay = 0f;

        #region dependencies

        [Inject]
        public dorroVia.renvoVik.main.OptionsModel optionsModel { get; set; }

        #endregion dependencies

        #region customs

        public WarmupWeaponState WarmupState
        {
            get
            {
                return _warmupState;
            }
        }

        public ReloadWeaponState ReloadState
        {
            get
            {
                return _reloadState;
            }
        }

        public ReadyWeaponState ReadyState
        {
            get
            {
                return _readyState;
            }
        }

        public FireWeaponState FireState
        {
            get
            {
                return _fireState;
            }
        }

        public CooloffWeaponState CooloffState
        {
            get
            {
                return _cooloffState;
            }
        }

        public int MagazineLeft { get; set; }

        #endregion customs

        protected override void Awake()
        {
            base.Awake();

            if (muzzleExplosion != null)
            {
                // The muzzle prefab is added as a child, and only that instance is driven by
                // FireMuzzle. Without a prefab, muzzle calls do nothing.
                _muzzleExplosion = Utils.AddChild(gameObject, muzzleExplosion);
            }
        }

        protected override void Start()
        {
            base.Start();
            Init(true);
        }

        public void Reset()
        {
            if (!_init)
            {
                // The rest angle is captured on the first Reset only, so later resets and
                // rotations stay relative to the authored pose, not a swung one.
                _startRotation = transform.localRotation.eulerAngles.z;
                _init = true;
            }

            // Returns to ready with a full magazine and the gun at the curve's start position.
            SetState(_readyState);
            ResetGunRotation();
            MagazineLeft = model.magazineMax;
            _isFiring = false;
        }

        private void OnDisable()
        {
            _isFiring = false;
            StopDelayedStartFire();
        }

        public void FireMuzzle(MuzzleView.MuzzleState muzzleState, float time)
        {
            if (_muzzleExplosion != null)
            {
                _muzzleExplosion.Fire(muzzleState, time);
            }
        }

        public void StartFire()
        {
            // Cancelling first means only one delayed start is pending when StartFire is called
            // repeatedly.
            StopDelayedStartFire();
            _delayedStartFire = DelayedStartFire();
            StartCoroutine(_delayedStartFire);
        }

        private IEnumerator DelayedStartFire()
        {
            // With initialDelay 0.3, the active state keeps receiving false for 0.3 s. Weapons in
            // one tier with different delays therefore begin at different times.
            yield return new WaitForSeconds(initialDelay);

            _isFiring = true;
        }

        private void StopDelayedStartFire()
        {
            if (_delayedStartFire != null)
            {
                StopCoroutine(_delayedStartFire);
                _delayedStartFire = null;
            }
        }

        public void StopFire()
        {
            StopDelayedStartFire();

            // Shoot(false) is sent at once rather than on the next Update, so warmup or fire can
            // leave for cooloff during this call.
            _isFiring = false;
            (ActiveState as WeaponState).Shoot(false);
        }

        public void ResetGunRotation()
        {
            _time = 0f;
            RotateGun(0f);
        }

        public void StartGunRotation()
        {
            _rotating = true;
        }

        public void StopGunRotation()
        {
            _rotating = false;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            UpdateGunRotation();
        }

        private void UpdateGunRotation()
        {
            // RotationType None skips all rotation, including the reset through RotateGun, so the
            // weapon keeps its current angle.
            if (model.gunRotation.rotationType == WeaponModel.GunRotation.RotationType.None)
            {
                return;
            }

            if (!_rotating)
            {
                return;
            }

            float progress = CalculateGunRotationProgress();
            RotateGun(progress);

            _time += Time.fixedDeltaTime;
        }

        private void RotateGun(float p)
        {
            if (model.gunRotation.rotationType == WeaponModel.GunRotation.RotationType.None)
            {
                return;
            }

            // The centring works as in GunRotation, using the curve value minus 0.5 times degrees:
            // 20 degrees and a value of 0.75 give +5.
            float v = model.gunRotation.curve.Evaluate(p) - 0.5f;
            float delta = model.gunRotation.degrees * v;
            transform.localRotation = Quaternion.Euler(0f, 0f, _startRotation + delta);
        }

        private float CalculateGunRotationProgress()
        {
            float time = 0f;

            switch (model.gunRotation.rotationType)
            {
                case WeaponModel.GunRotation.RotationType.Once:
                    {
                        time = Mathf.Min(_time, model.gunRotation.timespan);

                        // Progress holds at the end, and rotation stops once the timespan is
                        // passed, until a state starts it again.
                        if (_time > model.gunRotation.timespan)
                        {
                            _rotating = false;
                        }
                    }
                    break;
                case WeaponModel.GunRotation.RotationType.Loop:
                    {
                        time = _time % model.gunRotation.timespan;
                    }
                    break;
                case WeaponModel.GunRotation.RotationType.PingPong:
                    {
                        int n = (int)(_time / model.gunRotation.timespan);
                        if ((n % 2) == 0)
                        {
                            time = _time % model.gunRotation.timespan;
                        }
                        else
                        {
                            // Odd passes run backwards: with timespan 2 and _time 3, n is 1 and
                            // progress is (2 - 1) / 2 = 0.5.
                            time = model.gunRotation.timespan - (_time % model.gunRotation.timespan);
                        }
                    }
                    break;
                case WeaponModel.GunRotation.RotationType.Random:
                    {
                        time = UnityEngine.Random.Range(0f, model.gunRotation.timespan);
                    }
                    break;
            }

            // Clamping keeps the curve sampled within a single timespan.
            return Mathf.Clamp(time / model.gunRotation.timespan, 0f, 1f);
        }

        protected override void Update()
        {
            // After the base update, the active state receives the firing flag every frame, so
            // held firing starts the next shot as soon as the cycle is back in ready.
            base.Update();
            (ActiveState as WeaponState).Shoot(_isFiring);
        }

        public override string ToString()
        {
            // The weapon name goes on the first line and the model's text on the next.
            return string.Format("{0}\n{1}", name, model);
        }
    }
}
