/*
 * Sets up the weapon selection list from its WeaponView children and the player ship's weapons,
 * pairing each weapon with the view whose GameObject name matches. The list then hides itself.
 * Toggle handlers dispatch the chosen weapon's name, and upgrade signals for the player update the
 * matching view's tier label.
 */
namespace dorroVia.renvoVik.hud
{
  using System.Collections.Generic;
  using dorroVia.renvoVik.game;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;

  public class WeaponListView : View
  {
    [Inject]
    public WeaponSelectSignal weaponSelectSignal { get; set; }

    [Inject]
    public UpgradeWeaponSignal upgradeWeaponSignal { get; set; }

    [Inject(SpaceObjectTypeEnum.Player)]
    public SpaceObjectModel PlayerModel { get; set; }

    private List<WeaponView> _weapons;

    protected override void Start()
    {
      base.Start();
      _weapons = Utils.FindAllChildrenRecursively<WeaponView>(transform);
      // The cast throws unless the injected player model is a ShipModel.
      foreach (var weapon in ((ShipModel)PlayerModel).Weapons)
      {
        var weaponView = _weapons.Find(x => x.name == weapon.name);
        // A negative TierId hides the entry; a tier of zero or above shows it.
        if (weapon.TierId < 0)
        {
          weaponView.gameObject.SetActive(false);
        }
        else
        {
          weaponView.gameObject.SetActive(true);
        }
      }

      upgradeWeaponSignal.AddListener(onUpgradeWeaponSignal);

      // The upgrade listener stays registered while the object is inactive, so tier labels still
      // update.
      gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
      upgradeWeaponSignal.RemoveListener(onUpgradeWeaponSignal);
      base.OnDestroy();
    }

    private void onUpgradeWeaponSignal(ShipModel shipModel, string weaponName, int tier)
    {
      if (shipModel.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        var weapon = _weapons.Find(x => x.name == weaponName);
        if (weapon != null)
        {
          weapon.Upgrade(tier);
        }
      }
    }

    /// <summary>
    /// These are toggle callbacks: only a toggle being switched on dispatches, so switching the
    /// previous one off sends nothing.
    /// </summary>
    public void SelectVulcan(bool selected)
    {
      if (selected)
      {
        weaponSelectSignal.Dispatch("Vulcan");
      }
    }

    public void SelectPhoton(bool selected)
    {
      if (selected)
      {
        weaponSelectSignal.Dispatch("Photon");
      }
    }

    public void SelectRockets(bool selected)
    {
      if (selected)
      {
        weaponSelectSignal.Dispatch("Rockets");
      }
    }
  }
}
