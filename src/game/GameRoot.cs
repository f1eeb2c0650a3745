/*
 * Creates the game's StrangeIoC context for this root object on Awake.
 */
using strange.extensions.context.impl;

namespace dorroVia.renvoVik.game
{
  public class GameRoot : ContextView
  {
    void Awake()
    {
      context = new GameContext(this);
    }
  }
}
