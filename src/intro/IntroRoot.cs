/*
 * Creates the intro context on Awake and sets time to normal speed.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace dorroVia.renvoVik.intro
{
  public class IntroRoot : ContextView
  {
    void Awake()
    {
      context = new IntroContext(this);
      Time.timeScale = 1;
    }
  }
}
