/*
 * Holds the current difficulty and three fractional increments named for difficulty health, enemy
 * damage and score.
 */
namespace dorroVia.renvoVik.main
{
  using UnityEngine;
  using dorroVia.renvoVik.game;
  using strange.extensions.context.api;
  using strange.extensions.mediation.impl;
  using strange.extensions.context.impl;

  public class GameModel
  {
    public float difficultyHealthIncrement = 0.1f;
    public float enemyDamageIncrement = 0.1f;
    public float scoreIncrement = 0.5f;

    public int Difficulty { get; set; }
  }
}
