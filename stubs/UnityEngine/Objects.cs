// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, SerializeField, RequireComponent): plain replacement so the game's code runs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute { }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  public sealed class RequireComponent : Attribute {
    public readonly Type type;
    public RequireComponent(Type type) { this.type = type; }
  }

  /// <summary>
  /// No == override here, so a destroyed object still compares unequal to null, unlike Unity, where
  /// destroyed objects equal null.
  /// </summary>
  public class Object {
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }
    public override string ToString() => name + " (" + GetType().Name + ")";

    public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
    public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, default);
    public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, null, default);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, default);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, position, rotation);

    public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
  }

  public class Component : Object {
    internal GameObject go;
    internal bool awoken, on, started, dead; // Awake called, enabled (OnEnable called), Start called, destroyed
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
  }

  public class Behaviour : Component { }

  public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> comps = new List<Component>();
    internal Transform tr;
    internal bool asset, dead, active = true;
    public int layer;
    public string tag = "Untagged";

    internal GameObject() { }
    public GameObject(string name) : this(name, new Type[0]) { }
    public GameObject(string name, params Type[] components) {
      this.name = name;
      tr = new Transform { go = this };
      comps.Add(tr);
      Engine.roots.Add(this);
      foreach (var t in components) AddComponent(t);
    }

    public Transform transform => tr;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (tr.p == null || tr.p.go.activeInHierarchy);
    // Active, not destroyed and in a loaded scene (not an asset).
    internal bool Live {
      get {
        var t = tr;
        while (t.p != null) t = t.p;
        return !dead && !t.go.asset && activeInHierarchy;
      }
    }

    public void SetActive(bool value) {
      if (active == value) return;
      active = value;
      Engine.Sync(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) {
      foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
        if (GetComponent(r.type) == null) AddComponent(r.type);
      if (type == typeof(RectTransform)) return tr as RectTransform ?? MakeRect();
      var c = (Component)Activator.CreateInstance(type, true);
      c.go = this;
      comps.Add(c);
      Serial.Init(c, 0);
      Engine.SyncComp(c);
      return c;
    }

    // A UI object's transform is a RectTransform: it takes the Transform's place.
    RectTransform MakeRect() {
      var old = tr;
      var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, p = old.p, kids = old.kids };
      foreach (var k in rt.kids) k.p = rt;
      if (old.p != null) old.p.kids[old.p.kids.IndexOf(old)] = rt;
      comps[0] = tr = rt;
      return rt;
    }

    public T GetComponent<T>() {
      foreach (var c in comps) if (c is T t) return t;
      return default;
    }
    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
      var list = new List<T>();
      Collect(this, includeInactive, list);
      return list.ToArray();
    }
    static void Collect<T>(GameObject g, bool all, List<T> list) {
      if (!all && !g.activeInHierarchy) return;
      list.AddRange(g.comps.OfType<T>());
      foreach (var k in g.tr.kids) Collect(k.go, all, list);
    }
    public T GetComponentInParent<T>() {
      for (var t = tr; t != null; t = t.p) {
        T c = t.go.GetComponent<T>();
        if (c != null) return c;
      }
      return default;
    }

    public void SendMessage(string methodName) {
      if (Engine.building > 0 || !Live) return;
      foreach (var c in comps.ToArray()) Engine.Call(c, methodName);
    }
    public void BroadcastMessage(string methodName) {
      if (Engine.building > 0 || !Live) return;
      SendMessage(methodName);
      foreach (var k in tr.kids.ToArray()) k.go.BroadcastMessage(methodName);
    }

    /// <summary>
    /// Compares the whole name only; Unity's GameObject.Find also treats a name containing '/' as a
    /// path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.Scene(true).FirstOrDefault(g => g.name == name);
  }

  public class Transform : Component {
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal List<Transform> kids = new List<Transform>();
    internal Transform() { }

    public Transform parent { get => p; set => SetParent(value, true); }
    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];

    public void SetParent(Transform parent, bool worldPositionStays = true) {
      if (parent == p) return;
      Vector3 wp = position, ws = lossyScale;
      Quaternion wr = rotation;
      if (p != null) p.kids.Remove(this);
      else Engine.roots.Remove(go);
      p = parent;
      if (p != null) p.kids.Add(this);
      else if (!go.asset) Engine.roots.Add(go);
      if (worldPositionStays) {
        position = wp;
        rotation = wr;
        Vector3 ps = p == null ? Vector3.one : p.lossyScale;
        ls = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
      }
      Engine.Sync(go);
    }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 position {
      get => p == null ? lp : p.TransformPoint(lp);
      set => lp = p == null ? value : p.InverseTransformPoint(value);
    }
    public Quaternion rotation {
      get => p == null ? lr : p.rotation * lr;
      set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
    }
    public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
    /// <summary>
    /// Read-only here; Unity's Transform.eulerAngles can also be set.
    /// </summary>
    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;

    public void Rotate(float xAngle, float yAngle, float zAngle) {
      var q = lr * Quaternion.Euler(xAngle, yAngle, zAngle);
      float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      lr = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
    }

    public Vector3 TransformPoint(Vector3 v) {
      v = lp + lr * Vector3.Scale(ls, v);
      return p == null ? v : p.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 v) {
      if (p != null) v = p.InverseTransformPoint(v);
      v = Quaternion.Inverse(lr) * (v - lp);
      return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
    }
  }

  /// <summary>
  /// Anchors, sizeDelta and offsets are plain fields here that never move or size the transform,
  /// unlike Unity, where they drive the rect and setting the offsets changes sizeDelta.
  /// </summary>
  public sealed class RectTransform : Transform {
    public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
    public Vector2 sizeDelta = new Vector2(100, 100), offsetMin, offsetMax;
    internal RectTransform() { }
  }
}
