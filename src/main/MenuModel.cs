/*
 * Models the menu can show. Start and pause carry no data, while a finished level carries its
 * outcome, score, time and flags. TimeIntervalModel wraps seconds for display.
 */
namespace dorroVia.renvoVik.main
{
  public abstract class MenuModel
  {
  }

  public class StartMenuModel : MenuModel
  {
  }

  public class PauseMenuModel : MenuModel
  {
  }

  public class LevelFinishedMenuModel : MenuModel
  {
    public bool victory;
    public string gameOverText;
    public long score;
    public TimeIntervalModel time;
    public bool lastLevel;
    public bool replayPossible;
    public bool newDifficultyUnlocked;
  }

  public class TimeIntervalModel
  {
    public float Seconds { get; private set; }

    public TimeIntervalModel(float seconds)
    {
      Seconds = seconds;
    }

    // m:ss
    public override string ToString()
    {
      // Fractions are truncated and minutes are unbounded, so 125.9 gives 2:05 and 3725 gives
      // 62:05.
      int seconds = (int)Seconds;
      return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
  }
}
