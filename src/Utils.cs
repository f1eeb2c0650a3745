/*
 * Extension and static helpers for finding components on a transform's parents and children,
 * converting vectors and instantiating prefabs under a parent. The recursive finders use
 * GetComponentsInChildren with inactive objects included, so t itself and hidden children count
 * too.
 */
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik {
  public static class Utils {
    // The T on t itself, else on its nearest parent that has one.
    public static T FindFirstParent<T>(this Transform t) where T : Component {
      return t.GetComponentInParent<T>();
    }

    public static List<T> FindAllChildrenRecursively<T>(Transform t) where T : Component {
      return new List<T>(t.GetComponentsInChildren<T>(true));
    }

    public static T FindChildRecursively<T>(Transform t) where T : Component {
      // Because t itself is searched first, a T on t is returned before any child's.
      T[] found = t.GetComponentsInChildren<T>(true);
      return found.Length > 0 ? found[0] : null;
    }

    // The T on each direct child, in order.
    public static List<T> FindAllChildren<T>(Transform t) where T : Component {
      var list = new List<T>();
      for (int i = 0; i < t.childCount; i++) {
        T found = t.GetChild(i).GetComponent<T>();
        if (found != null) {
          list.Add(found);
        }
      }
      return list;
    }

    public static Vector2 ToVector2(this Vector3 v) {
      return new Vector2(v.x, v.y);
    }

    public static T AddChild<T>(GameObject parent, T prefab) where T : Object {
      // Instantiates as a child of parent, so parent must not be null.
      return Object.Instantiate(prefab, parent.transform);
    }
  }
}
