// Stand-in for StrangeIoC's commands (Command, command binders): plain replacement so the game's code runs; not StrangeIoC's code.
using System;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api {
  public interface ICommandBinder {
    ICommandBinding Bind<T>();
  }

  public interface ICommandBinding {
    ICommandBinding To<T>();
    ICommandBinding Once();
  }
}

namespace strange.extensions.command.impl {
  public abstract class Command {
    public virtual void Execute() { }
  }

  // Default binder: makes bindings but has no trigger of its own; subclasses connect a binding to its trigger.
  public class CommandBinder : ICommandBinder {
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }

    public ICommandBinding Bind<T>() { return new CommandBinding(this, typeof(T)); }

    protected internal virtual void Connect(CommandBinding binding) { }

    protected void Run(CommandBinding binding) {
      var command = (Command)Activator.CreateInstance(binding.command);
      injectionBinder.Inject(command);
      command.Execute();
    }
  }

  public class CommandBinding : ICommandBinding {
    readonly CommandBinder binder;
    public readonly Type trigger;
    public Type command { get; private set; }
    public bool once { get; private set; }

    public CommandBinding(CommandBinder binder, Type trigger) {
      this.binder = binder;
      this.trigger = trigger;
    }

    /// <summary>
    /// Here a second To replaces the command. In StrangeIoC a binding keeps every command bound to
    /// it.
    /// </summary>
    public ICommandBinding To<T>() {
      command = typeof(T);
      binder.Connect(this);
      return this;
    }

    public ICommandBinding Once() { once = true; return this; }
  }

  // Runs a new injected command on each dispatch of the trigger signal (only the first with Once).
  public class SignalCommandBinder : CommandBinder {
    protected internal override void Connect(CommandBinding binding) {
      var signal = (Signal)injectionBinder.GetInstance(binding.trigger);
      Action listener = null;
      listener = () => {
        if (binding.once) signal.RemoveListener(listener);
        Run(binding);
      };
      signal.AddListener(listener);
    }
  }
}
