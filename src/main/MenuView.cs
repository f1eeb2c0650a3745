/*
 * Menu panel driven by ShowMenuSignal. The listener added in Start shows the panel with the text
 * for a model, or hides it on null, and Lines picks that text by model type. The button handlers
 * only dispatch signals; Resume first hides the menu by dispatching null, then signals the game to
 * resume.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace dorroVia.renvoVik.main
{
  public class MenuView : View
  {
    public GameObject panel;
    public Text text;

    [Inject]
    public ShowMenuSignal showMenuSignal { get; set; }
    [Inject]
    public StartGameSignal startGameSignal { get; set; }
    [Inject]
    public ResumeGameSignal resumeGameSignal { get; set; }
    [Inject]
    public ReplayGameSignal replayGameSignal { get; set; }
    [Inject]
    public NextLevelSignal nextLevelSignal { get; set; }
    [Inject]
    public ExitGameSignal exitGameSignal { get; set; }

    protected override void Start()
    {
      base.Start();
      showMenuSignal.AddListener(onShowMenu);
    }

    protected override void OnDestroy()
    {
      // Removed before the base teardown, so the signal keeps no handler of a destroyed view.
      showMenuSignal.RemoveListener(onShowMenu);
      base.OnDestroy();
    }

    private void onShowMenu(MenuModel model)
    {
      panel.SetActive(model != null);
      if (model != null) text.text = string.Join("\n", Lines(model));
    }

    private static List<string> Lines(MenuModel model)
    {
      if (model is StartMenuModel) return new List<string> { "RENVOVIK" };
      if (model is PauseMenuModel) return new List<string> { "PAUSED" };

      // Any model other than start or pause must be a LevelFinishedMenuModel, or this cast throws
      // InvalidCastException.
      var finished = (LevelFinishedMenuModel)model;
      // The time uses TimeIntervalModel.ToString, e.g. TIME: 2:05; a null gameOverText gives an
      // empty first line.
      var lines = new List<string> { finished.gameOverText, "SCORE: " + finished.score, "TIME: " + finished.time };
      if (finished.victory) lines.Add("VICTORY");
      if (finished.lastLevel) lines.Add("ALL LEVELS CLEARED");
      if (finished.replayPossible) lines.Add("REPLAY POSSIBLE");
      if (finished.newDifficultyUnlocked) lines.Add("NEW DIFFICULTY UNLOCKED");
      return lines;
    }

    #region Buttons

    public void Play()
    {
      startGameSignal.Dispatch();
    }

    public void Resume()
    {
      showMenuSignal.Dispatch(null);
      resumeGameSignal.Dispatch();
    }

    public void Replay()
    {
      replayGameSignal.Dispatch();
    }

    public void NextLevel()
    {
      nextLevelSignal.Dispatch();
    }

    public void Exit()
    {
      exitGameSignal.Dispatch();
    }

    #endregion
  }
}
