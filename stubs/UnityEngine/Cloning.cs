// Stand-in for Unity's serialization as far as the game sees it (serialized fields after load, Object.Instantiate's copy): plain replacement so the game's code runs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
  static class Serial {
    static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

    // Public or [SerializeField] instance fields, declared on the type or its bases.
    static FieldInfo[] Fields(Type type) {
      if (fields.TryGetValue(type, out var found)) return found;
      var list = new List<FieldInfo>();
      for (var b = type; b != null && b != typeof(object); b = b.BaseType)
        foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
            list.Add(f);
      return fields[type] = list.ToArray();
    }

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    // A [Serializable] class of the game (or a stand-in) that Unity would store inline.
    static bool IsData(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
      && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null;

    // As after Unity loads a component: serialized lists and [Serializable] objects are never null.
    internal static void Init(object o, int depth) {
      // Stops after eight levels of nesting, unlike Unity, whose serializer goes ten levels deep.
      if (depth > 7) return;
      foreach (var f in Fields(o.GetType())) {
        var t = f.FieldType;
        bool list = IsList(t);
        // Arrays are skipped, so a null serialized array stays null, unlike Unity, which loads it
        // as an empty array.
        if (!list && !IsData(t)) continue;
        var v = f.GetValue(o);
        if (v == null) f.SetValue(o, v = Activator.CreateInstance(t));
        if (!list) Init(v, depth + 1);
      }
    }

    internal static void Copy(object from, object to, Dictionary<object, object> map, int depth) {
      foreach (var f in Fields(from.GetType()))
        if (Map(f.GetValue(from), f.FieldType, map, depth, out var v)) f.SetValue(to, v);
    }

    // False: not serialized, the new instance keeps its own value.
    static bool Map(object v, Type t, Dictionary<object, object> map, int depth, out object r) {
      r = v;
      if (t.IsValueType || t == typeof(string)) return true;
      if (typeof(Object).IsAssignableFrom(t)) {
        if (v != null && map.TryGetValue(v, out var m)) r = m;
        return true;
      }
      if (v == null || depth > 7) return false;
      if (t.IsArray) {
        var a = (Array)v;
        var et = t.GetElementType();
        var n = Array.CreateInstance(et, a.Length);
        for (int i = 0; i < a.Length; i++)
          if (Map(a.GetValue(i), et, map, depth + 1, out var e)) n.SetValue(e, i);
        r = n;
        return true;
      }
      if (IsList(t)) {
        var et = t.GetGenericArguments()[0];
        var n = (IList)Activator.CreateInstance(t);
        // A null element stays null in the copy, whereas Unity stores a fresh instance for a
        // serialized class element.
        foreach (var e in (IList)v) n.Add(Map(e, et, map, depth + 1, out var x) ? x : null);
        r = n;
        return true;
      }
      // Copies by the value's runtime type, so a field declared as a base class keeps its
      // subclass; Unity's plain serializer goes by the declared type.
      if (t.IsClass && IsData(v.GetType())) {
        r = Activator.CreateInstance(v.GetType());
        Copy(v, r, map, depth + 1);
        return true;
      }
      return false;
    }
  }

  static class Cloner {
    internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation) {
      var src = original as GameObject ?? ((Component)original).gameObject;
      var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
      var root = Copy(src, map);
      root.name = src.name + "(Clone)";
      var t = root.tr;
      if (parent == null) {
        t.lp = src.tr.position;
        t.lr = src.tr.rotation;
        Engine.roots.Add(root);
      } else {
        t.p = parent;
        parent.kids.Add(t);
      }
      if (position != null) {
        t.position = position.Value;
        t.rotation = rotation;
      }
      foreach (var pair in map)
        if (pair.Key is Component c) Serial.Copy(c, pair.Value, map, 0);
      Engine.Sync(root);
      return (Object)map[original];
    }

    static GameObject Copy(GameObject s, Dictionary<object, object> map) {
      var d = new GameObject { name = s.name, layer = s.layer, tag = s.tag, active = s.active };
      map[s] = d;
      foreach (var c in s.comps) {
        Component n;
        if (c is Transform st) {
          n = d.tr = c is RectTransform ? new RectTransform() : new Transform();
          d.tr.lp = st.lp;
          d.tr.lr = st.lr;
          d.tr.ls = st.ls;
        } else {
          n = (Component)Activator.CreateInstance(c.GetType(), true);
          Serial.Init(n, 0);
        }
        n.go = d;
        d.comps.Add(n);
        map[c] = n;
      }
      foreach (var k in s.tr.kids) {
        var kc = Copy(k.go, map).tr;
        kc.p = d.tr;
        d.tr.kids.Add(kc);
      }
      return d;
    }
  }
}
