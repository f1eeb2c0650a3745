// Stand-in for StrangeIoC's contexts (Context, CrossContext, MVCSContext, ContextView): plain replacement so the game's code runs; not StrangeIoC's code.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.context.api {
  /// <summary>
  /// Contexts here give each later context the first live context as parent, and MVCSContext binds
  /// only the injection binder and a singleton command binder, unlike StrangeIoC's MVCSContext,
  /// which also binds dispatcher, mediation and other core components.
  /// </summary>
  public interface IContext {
    IInjectionBinder injectionBinder { get; }
    void OnRemove();
  }
}

namespace strange.extensions.context.impl {
  public class Context : IContext {
    // The first live context: parent of the later ones and owner of the cross-context bindings.
    public static Context firstContext { get; private set; }
    protected readonly Context parent;

    public object contextView { get; }
    public IInjectionBinder injectionBinder { get; protected set; }

    public Context(MonoBehaviour view) {
      ((ContextView)view).context = this;
      contextView = view.gameObject;
      parent = firstContext;
      if (firstContext == null) firstContext = this;
    }

    public virtual void Launch() { }

    public virtual void OnRemove() {
      if (firstContext == this) firstContext = null;
    }
  }

  public class CrossContext : Context {
    public CrossContext(MonoBehaviour view) : base(view) {
      injectionBinder = new InjectionBinder((InjectionBinder)parent?.injectionBinder);
    }
  }

  public class MVCSContext : CrossContext {
    public ICommandBinder commandBinder { get; }

    public MVCSContext(MonoBehaviour view) : base(view) {
      addCoreComponents();
      commandBinder = injectionBinder.GetInstance<ICommandBinder>();
      mapBindings();
      Launch();
    }

    protected virtual void addCoreComponents() {
      injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
      injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
    }

    protected virtual void mapBindings() { }
  }

  public class ContextView : MonoBehaviour {
    public IContext context { get; set; }

    protected virtual void OnDestroy() {
      if (context != null) context.OnRemove();
    }
  }
}
