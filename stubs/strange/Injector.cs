// Stand-in for StrangeIoC's injector ([Inject], injection binder and bindings): plain replacement so the game's code runs; not StrangeIoC's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;
using strange.framework.api;

[AttributeUsage(AttributeTargets.Property)]
public class Inject : Attribute {
  public object name { get; }
  public Inject() { }
  public Inject(object name) { this.name = name; }
}

namespace strange.extensions.injector.api {
  public interface IInjectionBinder {
    IInjectionBinding Bind<T>();
    void Unbind<T>();
    T GetInstance<T>();
    object GetInstance(Type type);
    object Inject(object target);
  }

  public interface IInjectionBinding {
    IInjectionBinding To<T>();
    IInjectionBinding To(object instance);
    IInjectionBinding ToValue(object value);
    IInjectionBinding ToSingleton();
    IInjectionBinding ToName(object name);
    IInjectionBinding CrossContext();
  }
}

namespace strange.framework.api {
  // Thrown when an injection request has no binding.
  public class BindingException : Exception {
    public BindingException(string message) : base(message) { }
  }
}

namespace strange.framework.impl {
  // Bindings keyed by (type, name): the context's own table, then the table shared by all contexts.
  public class InjectionBinder : IInjectionBinder {
    // A binding is entered in its table once its fluent chain is over, i.e. at the next binder call.
    static readonly List<InjectionBinding> pending = new List<InjectionBinding>();
    static readonly Dictionary<Type, (PropertyInfo, object)[]> injectPoints = new Dictionary<Type, (PropertyInfo, object)[]>();
    readonly Dictionary<(Type, object), InjectionBinding> own = new Dictionary<(Type, object), InjectionBinding>();
    readonly Dictionary<(Type, object), InjectionBinding> shared;

    public InjectionBinder(InjectionBinder parent) {
      shared = parent == null ? new Dictionary<(Type, object), InjectionBinding>() : parent.shared;
    }

    static void Flush() {
      foreach (var b in pending) {
        var table = b.crossContext ? b.owner.shared : b.owner.own;
        if (b.names.Count == 0) table[(b.key, null)] = b;
        foreach (var n in b.names) table[(b.key, n)] = b;
      }
      pending.Clear();
    }

    public IInjectionBinding Bind<T>() {
      Flush();
      var b = new InjectionBinding(this, typeof(T));
      pending.Add(b);
      return b;
    }

    public void Unbind<T>() {
      Flush();
      own.Remove((typeof(T), null));
      if (shared.TryGetValue((typeof(T), null), out var b) && b.owner == this) shared.Remove((typeof(T), null));
    }

    public T GetInstance<T>() { return (T)GetInstance(typeof(T)); }

    public object GetInstance(Type type) { return GetInstance(type, null); }

    object GetInstance(Type type, object name) {
      Flush();
      if (own.TryGetValue((type, name), out var b) || shared.TryGetValue((type, name), out b)) return b.Get();
      throw new BindingException("No binding for " + type.FullName + (name == null ? "" : " named " + name));
    }

    /// <summary>
    /// Only public properties marked [Inject] are set here. StrangeIoC also injects through
    /// constructors and calls [PostConstruct] methods, which this stub never does.
    /// </summary>
    public object Inject(object target) {
      var type = target.GetType();
      if (!injectPoints.TryGetValue(type, out var points)) {
        points = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
          .Select(p => (p, p.GetCustomAttribute<Inject>()))
          .Where(x => x.Item2 != null)
          .Select(x => (x.p, x.Item2.name)).ToArray();
        injectPoints[type] = points;
      }
      foreach (var (p, name) in points) p.SetValue(target, GetInstance(p.PropertyType, name));
      return target;
    }
  }

  public class InjectionBinding : IInjectionBinding {
    internal readonly InjectionBinder owner;
    internal readonly Type key;
    internal readonly List<object> names = new List<object>();
    internal bool crossContext;
    Type type;
    object value;
    bool hasValue, singleton, injected;

    public InjectionBinding(InjectionBinder owner, Type key) {
      this.owner = owner;
      this.key = key;
    }

    public IInjectionBinding To<T>() { type = typeof(T); return this; }
    public IInjectionBinding To(object instance) { return ToValue(instance); }
    public IInjectionBinding ToValue(object value) { this.value = value; hasValue = true; return this; }
    public IInjectionBinding ToSingleton() { singleton = true; return this; }
    public IInjectionBinding ToName(object name) { names.Add(name); return this; }
    public IInjectionBinding CrossContext() { crossContext = true; return this; }

    // The instance for one request; bound values and singletons are injected once, new instances every time.
    internal object Get() {
      if (!hasValue) {
        var o = Activator.CreateInstance(type ?? key);
        if (!singleton) return owner.Inject(o);
        value = o;
        hasValue = true;
      }
      if (!injected && value != null) {
        injected = true;
        owner.Inject(value);
      }
      return value;
    }
  }
}
