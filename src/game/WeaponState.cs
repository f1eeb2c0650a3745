/*
 * Implements a weapon's firing cycle as five states (ready, warmup, fire, cooloff, reload) that
 * share one WeaponView as context. Each state's Start and End apply the gun rotation settings the
 * model gives for that state. WeaponView calls Shoot every frame with whether firing is held.
 * Holding moves ready to warmup. Warmup, fire and cooloff then hand Transition their model times
 * on the way to fire, cooloff, and ready or reload. Releasing during warmup or fire jumps straight
 * to cooloff.
 */
using dorroVia.Common;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public abstract class WeaponState : State
    {
        protected WeaponView _view;

        protected abstract WeaponModel.GunRotation.RotationState RotationState { get; }

        public override IStateContext Context
        {
            get
            {
                return _view;
            }
            set
            {
                // A context that is not a WeaponView leaves _view null.
                _view = value as WeaponView;
            }
        }

        /// <summary>
        /// Starting or stopping rotation is applied before the optional reset, so a state can both
        /// restart the gun and put it back to its start angle.
        /// </summary>
        public override void Start()
        {
            if (RotationState.rotating)
            {
                _view.StartGunRotation();
            }
            else
            {
                _view.StopGunRotation();
            }

            if (RotationState.resetOnStart)
            {
                _view.ResetGunRotation();
            }
        }

        public override void End()
        {
            if (RotationState.resetOnEnd)
            {
                _view.ResetGunRotation();
            }
        }

        /// <summary>
        /// The base does nothing, so states that do not override it, such as reload and cooloff,
        /// ignore the per-frame calls.
        /// </summary>
        public virtual void Shoot(bool shooting)
        {
        }
    }

    public class ReadyWeaponState : WeaponState
    {
        protected override WeaponModel.GunRotation.RotationState RotationState
        {
            get
            {
                return _view.model.gunRotation.readyRotation;
            }
        }

        public override void Shoot(bool shooting)
        {
            base.Shoot(shooting);

            if (shooting)
            {
                // One round is spent on leaving ready. With magazineMax 3, the third shot leaves 0
                // and the following cooloff heads to reload. This check covers a magazine that is
                // already empty when ready is entered.
                if (_view.MagazineLeft <= 0)
                {
                    Transition(_view.ReloadState);
                }
                else
                {
                    _view.MagazineLeft--;
                    Transition(_view.WarmupState);
                }
            }
        }
    }

    public class WarmupWeaponState : WeaponState
    {
        protected override WeaponModel.GunRotation.RotationState RotationState
        {
            get
            {
                return _view.model.gunRotation.warmupRotation;
            }
        }

        public override void Start()
        {
            base.Start();
            _view.FireMuzzle(MuzzleView.MuzzleState.Warmup, _view.model.warmupTime);
            Transition(_view.FireState, _view.model.warmupTime);

            if (_view.warmupSound != null)
            {
                _view.warmupSound.Play(_view.optionsModel.sfxVolume);
            }
        }

        public override void Shoot(bool shooting)
        {
            base.Shoot(shooting);

            // Letting go during warmup skips firing, and the round taken in ready is not given
            // back.
            if (!shooting)
            {
                Transition(_view.CooloffState);
            }
        }
    }

    public class ReloadWeaponState : WeaponState
    {
        protected override WeaponModel.GunRotation.RotationState RotationState
        {
            get
            {
                return _view.model.gunRotation.reloadRotation;
            }
        }

        public override void Start()
        {
            base.Start();
            // The count is added to rather than set. This state is reached only with the magazine
            // at 0 or below, so 0 with magazineMax 3 becomes 3.
            _view.MagazineLeft += _view.model.magazineMax;
            Transition(_view.ReadyState, _view.model.reloadTime);
        }
    }

    public class FireWeaponState : WeaponState
    {
        private BulletView _bullet;

        protected override WeaponModel.GunRotation.RotationState RotationState
        {
            get
            {
                return _view.model.gunRotation.fireRotation;
            }
        }

        public override void Start()
        {
            base.Start();
            // The bullet is spawned from the "Bullets" pool by the name of the model's bullet
            // prefab. It is kept so that a release can call it again.
            _bullet = PathologicalGames.PoolManager.Pools["Bullets"].Spawn(_view.model.bullet.name, _view.transform.position, _view.transform.rotation).GetComponent<BulletView>();
            _bullet.Shoot(_view.transform, _view.gameObject.layer, _view.model.fireTime, true);
            _view.FireMuzzle(MuzzleView.MuzzleState.Fire, _view.model.fireTime);
            Transition(_view.CooloffState, _view.model.fireTime);

            if (_view.fireSound != null)
            {
                _view.fireSound.Play(_view.optionsModel.sfxVolume);
            }
        }

        public override void End()
        {
            base.End();

            // The fire sound is cut only when stopFireSound is set; otherwise it plays out.
            if (_view.fireSound != null && _view.stopFireSound)
            {
                _view.fireSound.Stop();
            }
        }

        public override void Shoot(bool shooting)
        {
            base.Shoot(shooting);

            if (!shooting)
            {
                // On release, the same bullet is shot again with false before the early move to
                // cooloff.
                _bullet.Shoot(_view.transform, _view.gameObject.layer, _view.model.fireTime, false);
                Transition(_view.CooloffState);
            }
        }
    }

    public class CooloffWeaponState : WeaponState
    {
        protected override WeaponModel.GunRotation.RotationState RotationState
        {
            get
            {
                return _view.model.gunRotation.cooloffRotation;
            }
        }

        public override void Start()
        {
            base.Start();
            _view.FireMuzzle(MuzzleView.MuzzleState.Cooloff, _view.model.cooloffTime);

            if (_view.cooloffSound != null)
            {
                _view.cooloffSound.Play(_view.optionsModel.sfxVolume);
            }

            // The next state is chosen when cooloff starts, from the magazine count at that
            // moment.
            if (_view.MagazineLeft <= 0)
            {
                Transition(_view.ReloadState, _view.model.cooloffTime);
            }
            else
            {
                Transition(_view.ReadyState, _view.model.cooloffTime);
            }
        }
    }
}
