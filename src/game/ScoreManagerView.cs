/*
 * Accumulates points in a private ScoreModel: AddScore raises the level score, Publish folds it
 * into the total, and Reset and ResetLevel clear both or just the level part. Every change
 * dispatches scoreChangedSignal with the same model object.
 */
using strange.extensions.mediation.impl;

namespace dorroVia.renvoVik.game
{
  public class ScoreManagerView : View
  {
    [Inject]
    public ScoreChangedSignal scoreChangedSignal { get; set; }

    private ScoreModel _model = new ScoreModel();

    public void AddScore(int score)
    {
      _model.LevelScore += score;
      scoreChangedSignal.Dispatch(_model);
    }

    public void Reset()
    {
      _model.Score = 0;
      _model.LevelScore = 0;
      scoreChangedSignal.Dispatch(_model);
    }

    /// <summary>
    /// Drops unpublished points only; the published total is kept.
    /// </summary>
    public void ResetLevel()
    {
      _model.LevelScore = 0;
      scoreChangedSignal.Dispatch(_model);
    }

    // Moves the level score into the total and returns the total
    public long Publish()
    {
      _model.Score += _model.LevelScore;
      _model.LevelScore = 0;
      scoreChangedSignal.Dispatch(_model);
      return _model.Score;
    }
  }
}
