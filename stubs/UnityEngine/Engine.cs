// Stand-in for Unity's player loop (messages, frames, Time, coroutines, Application scene loading) plus the stand-in-only UnityEngine.Engine entry the host and tests call: plain replacement so the game's code runs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class Time {
    /// <summary>
    /// A constant here, unlike Unity, where Time.fixedDeltaTime can be set; both default to 0.02 s.
    /// </summary>
    public const float fixedDeltaTime = 0.02f;
    /// <summary>
    /// Each frame is exactly 0.02 s of unscaled time times timeScale, unlike Unity, where deltaTime
    /// follows the measured length of the frame.
    /// </summary>
    public static float deltaTime { get; internal set; } = 0.02f;
    public static float timeScale = 1;
    public static float time => (float)Engine.scaled;
    /// <summary>
    /// Counts simulated frames only, unlike Unity, which reads the real clock.
    /// </summary>
    public static float realtimeSinceStartup => (float)Engine.unscaled;
  }

  public sealed class Coroutine {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal double until;
    internal int frame;
    internal bool done;
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public sealed class WaitForEndOfFrame { }

  public static class Application {
    // Filled by the host: scene name -> code that builds the scene.
    public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
    public static void LoadLevel(string name) => Engine.Load(name, false);
    public static void LoadLevelAdditive(string name) => Engine.Load(name, true);
  }

  public static class Engine {
    const double Frame = 0.02, Eps = 1e-6;
    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static int building;
    internal static double scaled, unscaled, fixedTime;
    static bool inStep;
    static readonly List<Component> starts = new List<Component>();
    static readonly List<Coroutine> routines = new List<Coroutine>();
    static readonly List<Object> destroys = new List<Object>();
    static readonly List<(string, bool)> loads = new List<(string, bool)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    public static int FrameCount { get; private set; }
    public static readonly List<string> Exceptions = new List<string>();
    public static int ExceptionCount => Exceptions.Count;

    // One frame: Starts, fixed steps with physics, Update, coroutines, LateUpdate, end of frame.
    public static void Step() {
      inStep = true;
      try {
        FrameCount++;
        double dt = Frame * Time.timeScale;
        unscaled += Frame;
        scaled += dt;
        Time.deltaTime = (float)dt;
        while (starts.Count > 0) {
          var list = starts.ToArray();
          starts.Clear();
          foreach (var c in list)
            if (!c.started && c.on && !c.dead) {
              c.started = true;
              Call(c, "Start");
            }
        }
        while (fixedTime + Frame <= scaled + Eps) {
          fixedTime += Frame;
          Time.deltaTime = Time.fixedDeltaTime;
          Pass("FixedUpdate");
          Physics2D.Step();
        }
        Time.deltaTime = (float)dt;
        Pass("Update");
        Resume(false);
        Pass("LateUpdate");
        Resume(true);
        // Queued destroys run after the end-of-frame coroutines here; Unity destroys after the
        // Update loop and before rendering, so before those coroutines.
        while (destroys.Count > 0) {
          var list = destroys.ToArray();
          destroys.Clear();
          foreach (var o in list) Kill(o);
        }
        while (loads.Count > 0) {
          var (name, additive) = loads[0];
          loads.RemoveAt(0);
          DoLoad(name, additive);
        }
      } finally {
        inStep = false;
      }
    }

    // Frames for that many seconds of unscaled time.
    public static void Run(float seconds) {
      for (int n = (int)Math.Ceiling(seconds / Frame - Eps); n > 0; n--) Step();
    }

    public static void Reset() {
      building = 0;
      inStep = true; // loads asked for by OnDestroy are dropped below
      try {
        foreach (var r in roots.ToArray()) Kill(r);
      } finally {
        inStep = false;
      }
      roots.Clear();
      starts.Clear();
      routines.Clear();
      destroys.Clear();
      loads.Clear();
      Physics2D.contacts.Clear();
      scaled = unscaled = fixedTime = 0;
      FrameCount = 0;
      Time.timeScale = 1;
      Time.deltaTime = 0.02f;
      Random.seed = 0;
      Exceptions.Clear();
    }

    // Takes a root hierarchy out of the scenes: an asset (prefab) to Instantiate from.
    public static void MarkAsset(GameObject root) {
      root.asset = true;
      if (root.tr.p != null) root.tr.p.kids.Remove(root.tr);
      root.tr.p = null;
      roots.Remove(root);
      Sync(root);
    }

    internal static void Load(string name, bool additive) {
      if (!Application.sceneBuilders.ContainsKey(name)) throw new ArgumentException("Unknown scene: " + name);
      if (inStep) loads.Add((name, additive));
      else DoLoad(name, additive);
    }

    static void DoLoad(string name, bool additive) {
      if (!additive) foreach (var r in roots.ToArray()) Kill(r);
      building++;
      try {
        Application.sceneBuilders[name]();
      } finally {
        building--;
      }
      foreach (var r in roots.ToArray()) Sync(r);
    }

    // Scene objects in hierarchy order (only active ones if asked).
    internal static List<GameObject> Scene(bool activeOnly) {
      var list = new List<GameObject>();
      foreach (var r in roots) Add(r, list, activeOnly);
      return list;
    }
    static void Add(GameObject g, List<GameObject> list, bool activeOnly) {
      if (g.dead || activeOnly && !g.active) return;
      list.Add(g);
      foreach (var k in g.tr.kids) Add(k.go, list, activeOnly);
    }

    internal static List<Object> FindAll(Type type) {
      var list = new List<Object>();
      foreach (var g in Scene(true)) {
        if (type.IsInstanceOfType(g)) list.Add(g);
        list.AddRange(g.comps.Where(type.IsInstanceOfType));
      }
      return list;
    }

    // Brings the messages of an object and its children in line with its state: Awake, OnEnable, OnDisable.
    internal static void Sync(GameObject g) {
      if (building > 0) return;
      foreach (var c in g.comps.ToArray()) SyncComp(c);
      foreach (var k in g.tr.kids.ToArray()) Sync(k.go);
    }

    internal static void SyncComp(Component c) {
      if (building > 0 || c.dead) return;
      if (c.go.Live) {
        if (!c.awoken) {
          c.awoken = true;
          Call(c, "Awake");
        }
        if (!c.on && !c.dead && c.go.Live) {
          c.on = true;
          if (!c.started) starts.Add(c);
          Call(c, "OnEnable");
        }
      } else if (c.on) {
        Disable(c);
      }
    }

    static void Disable(Component c) {
      c.on = false;
      if (c is Rigidbody2D rb) rb.target = null; // a pending MovePosition does not survive a disabled body
      foreach (var co in routines) if (co.owner == c) co.done = true;
      Call(c, "OnDisable");
    }

    internal static void QueueDestroy(Object o) => destroys.Add(o);

    static void Kill(Object o) {
      if (o is GameObject g) {
        if (g.dead) return;
        MarkDead(g);
        Sync(g);
        Bury(g);
        if (g.tr.p != null) g.tr.p.kids.Remove(g.tr);
        else roots.Remove(g);
        g.tr.p = null;
      } else if (o is Component c && !c.dead) {
        if (c.on) Disable(c);
        c.dead = true;
        if (c.awoken) Call(c, "OnDestroy");
        c.go.comps.Remove(c);
      }
    }
    static void MarkDead(GameObject g) {
      g.dead = true;
      foreach (var k in g.tr.kids) MarkDead(k.go);
    }
    static void Bury(GameObject g) {
      foreach (var c in g.comps.ToArray()) {
        if (c.dead) continue;
        c.dead = true;
        if (c.awoken) Call(c, "OnDestroy");
      }
      foreach (var k in g.tr.kids.ToArray()) Bury(k.go);
    }

    // Message by name on the runtime type or a base up to MonoBehaviour; the most derived wins.
    static MethodInfo Find(Type type, string name, bool withArg) {
      if (methods.TryGetValue((type, name), out var m)) return m;
      for (var b = type; m == null && typeof(MonoBehaviour).IsAssignableFrom(b); b = b.BaseType)
        m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
          .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArg ? 1 : 0));
      return methods[(type, name)] = m;
    }

    internal static void Call(Component c, string name, object arg = null) {
      var m = Find(c.GetType(), name, arg != null);
      if (m == null) return;
      try {
        m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
      } catch (Exception e) {
        Debug.LogException(e);
      }
    }

    static void Pass(string name) {
      var list = new List<Component>();
      foreach (var g in Scene(true))
        foreach (var c in g.comps)
          if (c.on && c.started && Find(c.GetType(), name, false) != null) list.Add(c);
      foreach (var c in list) if (c.on && !c.dead) Call(c, name);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
      if (!owner.go.Live || owner.dead) {
        Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
        return null;
      }
      var co = new Coroutine { owner = owner, routine = routine };
      routines.Add(co);
      Advance(co);
      return co;
    }

    internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) {
      foreach (var co in routines) if (co.owner == owner && co.routine == routine) co.done = true;
    }

    static void Advance(Coroutine co) {
      try {
        if (!co.routine.MoveNext()) {
          co.done = true;
          foreach (var parent in routines.ToArray()) if (parent.wait == co && !parent.done) Advance(parent);
          return;
        }
      } catch (Exception e) {
        co.done = true;
        Debug.LogException(e);
        return;
      }
      var y = co.routine.Current;
      co.frame = FrameCount;
      co.wait = y is IEnumerator inner ? StartCoroutine(co.owner, inner) : y;
      if (y is WaitForSeconds w) co.until = scaled + w.seconds;
    }

    static void Resume(bool endOfFrame) {
      foreach (var co in routines.ToArray()) {
        if (co.done) continue;
        var w = co.wait;
        bool ready = endOfFrame ? w is WaitForEndOfFrame
          : co.frame < FrameCount && !(w is WaitForEndOfFrame)
            && (!(w is WaitForSeconds) || scaled + Eps >= co.until) && (!(w is Coroutine c) || c.done);
        if (ready) Advance(co);
      }
      routines.RemoveAll(co => co.done);
    }
  }
}
