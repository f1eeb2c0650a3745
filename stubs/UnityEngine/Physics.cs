// Stand-in for Unity's physics (UnityEngine.Rigidbody2D, Collider2D, Physics2D, BoxCollider, Physics): plain replacement so the game's code runs (no gravity, no collision response); not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public enum ForceMode2D { Force, Impulse }

  public sealed class Rigidbody2D : Component {
    public Vector2 velocity;
    public float mass = 1;
    internal Vector2? target;
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
      velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    public void MovePosition(Vector2 position) => target = position;
  }

  public class Collider2D : Behaviour {
    static int count;
    internal readonly int id = ++count;
    public bool isTrigger;
    public Vector2 offset;
    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    // World shape: a box of half size h rounded by radius r (a circle has h = 0, a box r = 0).
    internal virtual void Shape(out Vector2 c, out Vector2 h, out float r) {
      c = transform.TransformPoint(offset);
      h = Vector2.zero;
      r = 0;
    }
  }

  public sealed class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
    internal override void Shape(out Vector2 c, out Vector2 h, out float r) {
      base.Shape(out c, out h, out r);
      var s = transform.lossyScale;
      r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
    }
  }

  public sealed class BoxCollider2D : Collider2D {
    public Vector2 size = Vector2.one;
    internal override void Shape(out Vector2 c, out Vector2 h, out float r) {
      base.Shape(out c, out h, out r);
      var s = transform.lossyScale;
      // The box keeps its world axes whatever the rotation, whereas Unity's BoxCollider2D turns
      // with its transform.
      h = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
    }
  }

  public struct RaycastHit2D {
    public Vector2 point;
    public float distance;
    public Collider2D collider;
    public Transform transform => collider == null ? null : collider.transform;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
  }

  public static class Physics2D {
    internal static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

    static List<Collider2D> Colliders() => Engine.Scene(true).SelectMany(g => g.comps.OfType<Collider2D>()).ToList();

    static bool Overlap(Vector2 c1, Vector2 h1, float r1, Vector2 c2, Vector2 h2, float r2) {
      float dx = Math.Abs(c2.x - c1.x), dy = Math.Abs(c2.y - c1.y), hx = h1.x + h2.x, hy = h1.y + h2.y;
      if (dx < hx && dy < hy) return true;
      var q = new Vector2(Math.Max(dx - hx, 0), Math.Max(dy - hy, 0));
      return q.sqrMagnitude < (r1 + r2) * (r1 + r2);
    }

    // After each FixedUpdate pass: move the bodies, then trigger enter/exit.
    internal static void Step() {
      var objects = Engine.Scene(true);
      foreach (var rb in objects.SelectMany(g => g.comps.OfType<Rigidbody2D>()).ToList()) {
        var t = rb.transform;
        var p = t.position;
        Vector2 np = rb.target ?? (Vector2)p + rb.velocity * Time.fixedDeltaTime;
        rb.target = null;
        t.position = new Vector3(np.x, np.y, p.z);
      }
      var cs = objects.SelectMany(g => g.comps.OfType<Collider2D>()).ToList();
      int n = cs.Count;
      var c = new Vector2[n];
      var h = new Vector2[n];
      var r = new float[n];
      var rbs = new Rigidbody2D[n];
      for (int i = 0; i < n; i++) {
        cs[i].Shape(out c[i], out h[i], out r[i]);
        rbs[i] = cs[i].attachedRigidbody;
      }
      var now = new List<(Collider2D, Collider2D)>();
      for (int i = 0; i < n; i++)
        for (int j = i + 1; j < n; j++)
          if ((cs[i].isTrigger || cs[j].isTrigger) && (rbs[i] != null || rbs[j] != null) && rbs[i] != rbs[j]
              && Overlap(c[i], h[i], r[i], c[j], h[j], r[j]))
            now.Add(cs[i].id < cs[j].id ? (cs[i], cs[j]) : (cs[j], cs[i]));
      var was = new HashSet<(Collider2D, Collider2D)>(contacts);
      var isNow = new HashSet<(Collider2D, Collider2D)>(now);
      var old = contacts;
      contacts = now;
      // Only enter and exit are sent; Unity also sends OnTriggerStay2D each step while a pair
      // overlaps, and non-trigger pairs get no collision messages here.
      foreach (var (a, b) in old.Where(p => !isNow.Contains(p))) Both(a, b, "OnTriggerExit2D");
      foreach (var (a, b) in now.Where(p => !was.Contains(p))) Both(a, b, "OnTriggerEnter2D");
    }

    static void Both(Collider2D a, Collider2D b, string message) {
      Send(a, b, message);
      Send(b, a, message);
    }
    static void Send(Collider2D self, Collider2D other, string message) {
      var rb = self.attachedRigidbody;
      Deliver(self.gameObject, other, message);
      if (rb != null && rb.gameObject != self.gameObject) Deliver(rb.gameObject, other, message);
    }
    static void Deliver(GameObject g, Collider2D other, string message) {
      // Disabled components get nothing here, while Unity sends trigger messages to disabled
      // MonoBehaviours too.
      foreach (var m in g.comps.ToArray()) if (m.on) Engine.Call(m, message, other);
    }

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(x => {
      x.Shape(out var c, out var h, out var r);
      return Overlap(point, Vector2.zero, radius, c, h, r);
    }).ToArray();

    // The nearest collider in layerMask along the ray, including one the ray starts in.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0) {
      // The default mask ~0 includes every layer; Unity's default leaves out the Ignore Raycast
      // layer.
      var d = direction.normalized;
      var best = new RaycastHit2D { distance = float.PositiveInfinity };
      foreach (var x in Colliders()) {
        if ((layerMask & 1 << x.gameObject.layer) == 0) continue;
        x.Shape(out var c, out var h, out var r);
        float t;
        if (Overlap(origin, Vector2.zero, 0, c, h, r)) t = 0;
        else if (r > 0) {
          var oc = origin - c;
          float b = Vector2.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
          if (disc < 0) continue;
          t = -b - (float)Math.Sqrt(disc);
          if (t < 0) continue;
        } else if (!Physics.Slab(origin, d, (Vector3)(c - h) - Vector3.forward, (Vector3)(c + h) + Vector3.forward, out t)) continue;
        if (t <= distance && t < best.distance) best = new RaycastHit2D { point = origin + d * t, distance = t, collider = x };
      }
      return best;
    }
  }

  public class Collider : Component { }

  // World-aligned box at transform.position + center, scaled by lossyScale.
  public sealed class BoxCollider : Collider {
    public Vector3 center, size = Vector3.one;
  }

  public struct RaycastHit {
    public Vector3 point;
    public float distance;
    public Collider collider;
    public Transform transform => collider == null ? null : collider.transform;
  }

  public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~0) {
      hitInfo = new RaycastHit { distance = float.PositiveInfinity };
      foreach (var g in Engine.Scene(true)) {
        if ((layerMask & 1 << g.layer) == 0) continue;
        foreach (var b in g.comps.OfType<BoxCollider>()) {
          var s = g.transform.lossyScale;
          var c = g.transform.position + Vector3.Scale(b.center, s);
          var h = Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) / 2;
          // A ray starting inside the box hits it at distance 0 here; Unity's Physics.Raycast does
          // not report colliders that contain the origin.
          if (Slab(ray.origin, ray.direction, c - h, c + h, out float t) && t <= maxDistance && t < hitInfo.distance)
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = b };
        }
      }
      return hitInfo.collider != null;
    }

    static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

    // Ray against an axis-aligned box: entry distance, 0 when starting inside.
    internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t) {
      float t0 = 0, t1 = float.PositiveInfinity;
      t = 0;
      for (int i = 0; i < 3; i++) {
        float oi = At(o, i), di = At(d, i), lo = At(min, i), hi = At(max, i);
        if (Math.Abs(di) < 1e-9f) {
          if (oi < lo || oi > hi) return false;
          continue;
        }
        float a = (lo - oi) / di, b = (hi - oi) / di;
        if (a > b) (a, b) = (b, a);
        t0 = Math.Max(t0, a);
        t1 = Math.Min(t1, b);
        if (t0 > t1) return false;
      }
      t = t0;
      return true;
    }
  }
}
