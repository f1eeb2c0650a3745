/*
 * Tracks the player's current level and difficulties; CopyFrom copies the level and both
 * difficulties but leaves canContinue as it is.
 */
namespace dorroVia.renvoVik.main
{
  public class PlayerModel
  {
    public int maxDifficulty;
    public int currentDifficulty;
    public string currentLevel = "Level 1";
    public bool canContinue = true;

    public void CopyFrom(PlayerModel other)
    {
      currentLevel = other.currentLevel;
      maxDifficulty = other.maxDifficulty;
      currentDifficulty = other.currentDifficulty;
    }
  }
}
