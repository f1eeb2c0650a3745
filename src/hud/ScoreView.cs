/*
 * Rewrites the score label each time a score-changed signal arrives.
 */
namespace dorroVia.renvoVik.hud
{
  using dorroVia.renvoVik.game;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using UnityEngine.UI;

  public class ScoreView : View
  {
    public Text scoreText;
    [Inject]
    public ScoreChangedSignal scoreChangedSignal { get; set; }

    protected override void Start()
    {
      base.Start();
      scoreChangedSignal.AddListener(onScoreChanged);
    }

    protected override void OnDestroy()
    {
      scoreChangedSignal.RemoveListener(onScoreChanged);
      base.OnDestroy();
    }

    private void onScoreChanged(ScoreModel model)
    {
      // Shows the total so far plus the current level's score. For example, Score 1200 and
      // LevelScore 300 show "SCORE: 1500".
      scoreText.text = string.Format("SCORE: {0}", model.Score + model.LevelScore);
    }
  }
}
