/*
 * A view component with no members or behaviour of its own.
 */
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class WaypointHandlerView : View {
  }
}
