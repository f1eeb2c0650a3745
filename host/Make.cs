// The host's part (what the Unity player and its editor-made scenes did): small helpers that build
// scene objects and prefabs in code, with placeholder art only.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RenvoVik.Host
{
  public static class Make
  {
    public const int Player = 8, Enemy = 9, MovableArea = 10, BordersBulletDespawner = 11;

    public static void Layers()
    {
      LayerMask.layerNames[Player] = "Player";
      LayerMask.layerNames[Enemy] = "Enemy";
      LayerMask.layerNames[MovableArea] = "MovableArea";
      LayerMask.layerNames[BordersBulletDespawner] = "BordersBulletDespawner";
    }

    // A scene object (or a prefab part) named `name` under `parent`, at local x, y.
    public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
      var go = new GameObject(name);
      if (parent != null) go.transform.SetParent(parent.transform, false);
      go.transform.localPosition = new Vector3(x, y, 0);
      if (!active) go.SetActive(false);
      return go;
    }

    // A UI object (RectTransform) with an optional text.
    public static GameObject Ui(string name, GameObject parent, string text = null, bool active = true)
    {
      var go = new GameObject(name, typeof(RectTransform));
      if (parent != null) go.transform.SetParent(parent.transform, false);
      if (text != null) go.AddComponent<Text>().text = text;
      if (!active) go.SetActive(false);
      return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
      var c = go.AddComponent<T>();
      if (set != null) set(c);
      return c;
    }

    // Takes a built hierarchy out of the scene: a prefab.
    public static GameObject Prefab(GameObject root, int layer = 0)
    {
      SetLayer(root, layer);
      Engine.MarkAsset(root);
      return root;
    }

    public static void SetLayer(GameObject go, int layer)
    {
      go.layer = layer;
      for (int i = 0; i < go.transform.childCount; i++) SetLayer(go.transform.GetChild(i).gameObject, layer);
    }

    public static CircleCollider2D Circle(this GameObject go, float radius, bool trigger = true)
    {
      return go.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = trigger; });
    }

    public static AnimationCurve Linear()
    {
      return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }

    public static Color Rgb(float r, float g, float b) { return new Color(r, g, b); }
  }
}
