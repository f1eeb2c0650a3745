/*
 * A parameterless signal that MainContext binds as a cross-context singleton.
 */
namespace dorroVia.renvoVik.main.ads
{
  using strange.extensions.signal.impl;

  public class AdDisplayedSignal : Signal
  {
  }
}
