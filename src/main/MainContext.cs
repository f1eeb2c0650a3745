/*
 * Configures the main injection context. It replaces the command binder with a signal-based one,
 * then binds the player, options and game models and the app, menu, log, resume and ad signals as
 * cross-context singletons, so child contexts share the same instances. The analytics, ad and
 * social services are bound to components found under the context view's GameObject.
 */
namespace dorroVia.renvoVik.main
{
  using dorroVia.renvoVik.game;
  using dorroVia.renvoVik.main.analytics;
  using dorroVia.renvoVik.main.social;
  using strange.extensions.command.api;
  using strange.extensions.command.impl;
  using strange.extensions.context.impl;
  using strange.extensions.injector.api;
  using strange.extensions.mediation.impl;
  using strange.extensions.signal.impl;
  using UnityEngine;
  using ads;

  public class MainContext : MVCSContext
  {
    public MainContext(MonoBehaviour view) : base(view)
    {
    }

    protected override void addCoreComponents()
    {
      base.addCoreComponents();
      // The default binding is removed before a SignalCommandBinder is bound in its place, so
      // commands can be mapped to signals.
      injectionBinder.Unbind<ICommandBinder>();
      injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>();
    }

    protected override void mapBindings()
    {
      this.injectionBinder.Bind<PlayerModel>()
        .ToSingleton()
        .CrossContext();
      // OptionsModel's constructor loads saved preferences, so the shared instance reads them
      // once, when it is first created.
      this.injectionBinder.Bind<OptionsModel>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<GameModel>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<StartGameSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<ExitGameSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<ReplayGameSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<SaveGameSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<NextLevelSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<LogSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<ShowMenuSignal>()
        .ToSingleton()
        .CrossContext();
      this.injectionBinder.Bind<ResumeGameSignal>()
        .ToSingleton()
        .CrossContext();

      // ToValue binds whatever FindChildRecursively returns while bindings are mapped, so each
      // service component must already exist under the context view by then.
      this.injectionBinder.Bind<IAnalytics>()
          .ToValue(Utils.FindChildRecursively<analytics.ANPGoogleAnalytics>((contextView as GameObject).transform))
          .CrossContext();

      // Ads
      this.injectionBinder.Bind<IAdService>()
        .ToValue(Utils.FindChildRecursively<ChartboostAdService>((contextView as GameObject).transform))
        .CrossContext();

      // Social network...
      this.injectionBinder.Bind<ISocialService>()
          .ToValue(Utils.FindChildRecursively<ANPSocialServiceView>((contextView as GameObject).transform))
          .CrossContext();

      this.injectionBinder.Bind<dorroVia.renvoVik.main.ads.AdDisplayedSignal>()
        .ToSingleton()
        .CrossContext();

      this.injectionBinder.Bind<dorroVia.renvoVik.main.ads.AdHiddenSignal>()
        .ToSingleton()
        .CrossContext();
    }
  }
}
