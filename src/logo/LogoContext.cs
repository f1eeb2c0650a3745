/*
 * An MVCSContext that adds nothing beyond passing its root view on.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace dorroVia.renvoVik.logo
{
  public class LogoContext : MVCSContext
  {
    public LogoContext(MonoBehaviour view) : base(view)
    {
    }
  }
}
