/*
 * Creates the logo scene's context on Awake and sets time scale to 1.
 */
namespace dorroVia.renvoVik.logo
{
  using strange.extensions.context.impl;
  using UnityEngine;

  public class LogoRoot : ContextView
  {
    void Awake()
    {
      context = new LogoContext(this);
      Time.timeScale = 1;
    }
  }
}
