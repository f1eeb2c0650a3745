/*
 * Holds the published total and the score of the level in progress.
 */
namespace dorroVia.renvoVik.game
{
  public class ScoreModel
  {
    public long Score { get; set; }
    public long LevelScore { get; set; }
  }
}
