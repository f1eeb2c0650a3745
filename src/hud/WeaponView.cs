/*
 * Shows a weapon's current upgrade tier as a number in its label.
 */
namespace dorroVia.renvoVik.hud
{
  using strange.extensions.mediation.impl;

  public class WeaponView : View
  {
    public UnityEngine.UI.Text text;
    public void Upgrade(int tier)
    {
      text.text = tier.ToString();
    }
  }
}
