using System.Collections;
using dorroVia.renvoVik.main;
using dorroVia.renvoVik.main.analytics;
using UnityEngine;
using Time = UnityEngine.Time;

namespace dorroVia.renvoVik.game
{
  public class GameOverStateView : GameStateView
  {
    public float gameOverDelay = 2;

    [SerializeField]
    private GameOverGameStateModel _model;
    public override GameStateModel Model { get { return _model; } set { _model = (GameOverGameStateModel)value; } }

    [Inject]
    public ShowMenuSignal showMenuSignal { get; set; }
    [Inject]
    public ScoreManagerView scoreManager { get; set; }
    [Inject]
    public LevelManagerView levelManager { get; set; }
    [Inject]
    public IAnalytics analytics { get; set; }
    [Inject]
    public SaveGameSignal saveSignal { get; set; }

    protected override void Start()
    {
      base.Start();
    }

    private void OnEnable()
    {
      // The end time is stamped immediately, before the delay, so the delay doesn't count toward
      // the round time.
      gameManager.roundEndTime = Time.realtimeSinceStartup;

      StartCoroutine(GameOverActions());
    }

    private IEnumerator GameOverActions()
    {
      // The scene keeps running for gameOverDelay seconds before everything is frozen.
      yield return new WaitForSeconds(gameOverDelay);
      Time.timeScale = 0;

      bool lastLevel = false;
      bool replayPossible = false;
      bool newDifficultyUnlocked = false;
      // Publish is called before any Reset below so that the returned total includes this round.
      long totalScore = scoreManager.Publish();

      if (_model.victory)
      {
        // Unlock the next level if it isn't already
        int levelIndex = levelManager.levels.FindIndex(x => x.name == playerModel.currentLevel);
        if (levelIndex < levelManager.levels.Count - 1)
        {
          lastLevel = false;
          playerModel.currentLevel = levelManager.levels[levelIndex + 1].name; // Get the name of the GameObject in the levels list and set it
          playerModel.canContinue = true;
        }
        else
        {
          // Last level cleared: the run wraps back to the first level with a continue available.
          scoreManager.Reset(); // We're going back to level 1 now so reset the score

          lastLevel = true;
          playerModel.currentLevel = levelManager.levels[0].name; // Get the name of the GameObject in the levels list and set it
          playerModel.canContinue = true;

          // Unlock the next difficulty setting if required
          if (playerModel.currentDifficulty == gameModel.Difficulty)
          {
            playerModel.maxDifficulty++;
            playerModel.currentDifficulty++;
            newDifficultyUnlocked = true;
          }
        }

        // Logged after currentLevel has changed, so this records the level being moved to, not the
        // one just won.
        analytics.LogEvent("Game", "victory", playerModel.currentLevel);
      }
      else
      {
        // If the player has a continue available go back to the same level, otherwise reset the level and score and allow a continue
        if (playerModel.canContinue)
        {
          scoreManager.ResetLevel(); // We're going back to the same level so only reset the level score

          playerModel.canContinue = false;
          replayPossible = true;
        }
        else
        {
          scoreManager.Reset(); // We're going back to level 1 now so reset the score

          playerModel.currentLevel = levelManager.levels[0].name; // Get the name of the GameObject in the levels list and set it
          playerModel.canContinue = true; // This is here to allow a replay if back at level 1
        }

        analytics.LogEvent("Game", "defeat", playerModel.currentLevel);
      }

      // Save the game data
      saveSignal.Dispatch();

      showMenuSignal.Dispatch(new LevelFinishedMenuModel
      {
        victory = _model.victory,
        gameOverText = _model.gameOverText,
        score = totalScore,
        time = new TimeIntervalModel(gameManager.roundEndTime - gameManager.roundStartTime),
        lastLevel = lastLevel,
        replayPossible = replayPossible,
        newDifficultyUnlocked = newDifficultyUnlocked
      });
    }
  }
}
