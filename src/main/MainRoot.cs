/*
 * Root view that creates a MainContext for itself in Awake.
 */
using strange.extensions.context.impl;

namespace dorroVia.renvoVik.main
{
  public class MainRoot : ContextView
  {
    void Awake()
    {
      context = new MainContext(this);
    }
  }
}
