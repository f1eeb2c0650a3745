/*
 * Owns a list of weapon tiers, shows the selected one and forwards fire start and stop to it.
 * Changing TierId stops firing, hides the old tier, clamps the index into the list and shows the
 * new tier. Upgrade and Unupgrade step that index, and _isFiring guards against duplicate start or
 * stop calls.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public class WeaponManager : MonoBehaviour
    {
        public List<WeaponTier> weaponTiers = null;

        [SerializeField] private int _tierId = -1;

        private bool _isFiring = false;

        public bool isFiring
        {
            get
            {
                return _isFiring;
            }
        }

        public int TierId
        {
            get
            {
                return _tierId;
            }
            set
            {
                if (value == _tierId)
                {
                    return;
                }

                StopFire();

                if (Tier != null)
                {
                    Tier.gameObject.SetActive(false);
                }

                // Out-of-range values are pulled to the ends: with three tiers, 5 becomes 2 and -1
                // becomes 0.
                _tierId = Mathf.Clamp(value, 0, weaponTiers.Count - 1);
                Tier.gameObject.SetActive(true);
            }
        }

        public WeaponTier Tier
        {
            get
            {
                if (_tierId < 0 || _tierId >= weaponTiers.Count)
                {
                    return null;
                }

                return weaponTiers[_tierId];
            }
        }

        private void Awake()
        {
            weaponTiers.ForEach(x => x.gameObject.SetActive(false));

            // Assigning the same value makes the setter return early, so this line activates
            // nothing. The block below shows the serialized tier. A value of -1, or one past the
            // list, leaves every tier hidden.
            TierId = _tierId;

            if (Tier != null)
            {
                Tier.gameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {
            StopFire();
        }

        public void PopulateTiers()
        {
            weaponTiers = Utils.FindAllChildrenRecursively<WeaponTier>(transform);
        }

        public void StartFire()
        {
            if (_isFiring)
            {
                return;
            }

            WeaponTier weaponTier = Tier;
            if (weaponTier != null)
            {
                weaponTier.StartFire();
                _isFiring = true;
            }
        }

        public void StopFire()
        {
            if (!_isFiring)
            {
                return;
            }

            WeaponTier weaponTier = Tier;
            if (weaponTier != null)
            {
                weaponTier.StopFire();
                _isFiring = false;
            }
        }

        public void Reset()
        {
            // This clears the flag without calling StopFire on the tier. Each weapon's own Reset
            // returns it to ready with a full magazine.
            weaponTiers.ForEach(x => x.Reset());
            _isFiring = false;
        }

        public int Upgrade()
        {
            bool firing = _isFiring;

            if (firing)
            {
                StopFire();
            }

            // At the top tier the setter still runs, clamps back to the same index and re-shows
            // that tier, so the returned id is unchanged.
            TierId++;

            if (firing)
            {
                StartFire();
            }

            return TierId;
        }

        public int Unupgrade()
        {
            // The index is clamped at 0. The setter's StopFire ends any firing, and unlike Upgrade
            // this method does not resume it.
            TierId--;
            return TierId;
        }
    }
}
