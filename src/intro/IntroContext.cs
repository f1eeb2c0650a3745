/*
 * An MVCSContext that only passes its root view to the base constructor.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace dorroVia.renvoVik.intro
{
  public class IntroContext : MVCSContext
  {
    public IntroContext(MonoBehaviour view) : base(view)
    {
    }
  }
}
