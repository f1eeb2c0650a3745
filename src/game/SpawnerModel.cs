/*
 * Settings for one spawner: which space object, how many, the delays and an angle.
 */
using System;

namespace dorroVia.renvoVik.game {
  [Serializable]
  public class SpawnerModel {
    public SpaceObjectView so;
    public int count;
    public float startDelay;
    public float delay;
    public float angle;
  }
}
