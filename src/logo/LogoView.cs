/*
 * Plays the logo sequence as a two-state machine. After Init finishes, the show state waits
 * showLogoDelay seconds and then moves to the fade state. The fade state waits fadeOutDelay
 * seconds and then moves to no state. When it ends, it loads the "main" scene. The nested states
 * reach the view through their Context property.
 */
using dorroVia.renvoVik.hud;

namespace dorroVia.renvoVik.logo
{
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using strange.framework.api;
  using strange.framework.impl;
  using UnityEngine;

  public class LogoView : StateContextView
  {
    public float showLogoDelay = 3.0f;
    public float fadeOutDelay = 1.0f;
    private ShowLogoState showLogoState = new ShowLogoState();
    private FadeLogoState fadeLogoState = new FadeLogoState();

    protected override void Start()
    {
      base.Start();
      Init(true);
    }

    protected override void FinishInit(bool init)
    {
      base.FinishInit(init);
      SetState(this.showLogoState);
    }

    private abstract class LogoState : State
    {
      protected LogoView _view;

      public override IStateContext Context
      {
        get
        {
          return this._view;
        }

        set
        {
          // The cast throws if a state is given any context other than a LogoView.
          this._view = (LogoView)value;
        }
      }
    }

    private class ShowLogoState : LogoState
    {
      public override void Start()
      {
        base.Start();
        this.Transition(_view.fadeLogoState, _view.showLogoDelay);
      }
    }

    private class FadeLogoState : LogoState
    {
      public override void Start()
      {
        base.Start();
        // The null target means no state follows; this state's End is where the next scene gets
        // loaded.
        this.Transition(null, _view.fadeOutDelay);
      }

      public override void End()
      {
        base.End();
        Debug.Log("Loading menu scene.");
        Application.LoadLevel("main");
      }
    }
  }
}
