/*
 * Signals that show a menu model (null hides the menu) and resume the game.
 */
using strange.extensions.signal.impl;

namespace dorroVia.renvoVik.main
{
  public class ShowMenuSignal : Signal<MenuModel>
  {
  }

  public class ResumeGameSignal : Signal
  {
  }
}
