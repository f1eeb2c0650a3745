/*
 * Declares two StrangeIoC signal types for the HUD, one carrying a string and the other a bool.
 */
using strange.extensions.signal.impl;

namespace dorroVia.renvoVik.hud
{
    public class WeaponSelectSignal : Signal<string>
    {
    }

    public class ShowWeaponPanelSignal : Signal<bool>
    {
    }
}
