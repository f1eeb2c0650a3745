/*
 * Groups the WeaponView components found under this tier and passes fire start, stop and reset on
 * to each of them. The list is filled on first use of Weapons, or again whenever PopulateWeapons
 * is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
    public class WeaponTier : MonoBehaviour
    {
        private List<WeaponView> _weapons = null;

        public List<WeaponView> Weapons
        {
            get
            {
                if (_weapons == null)
                {
                    PopulateWeapons();
                }

                return _weapons;
            }
        }

        public void PopulateWeapons()
        {
            _weapons = Utils.FindAllChildrenRecursively<WeaponView>(transform);
        }

        public void StartFire()
        {
            Weapons.ForEach(x => x.StartFire());
        }

        public void StopFire()
        {
            Weapons.ForEach(x => x.StopFire());
        }

        public void Reset()
        {
            Weapons.ForEach(x => x.Reset());
        }

        public override string ToString()
        {
            string weaponDescription = string.Empty;
            // Each weapon's description goes on its own line, and Trim drops the final newline.
            Weapons.ForEach(x => weaponDescription += x.ToString() + "\n");
            return weaponDescription.Trim();
        }
    }
}
