// Stand-in for Unity's math types (UnityEngine.Vector2/3, Quaternion, Color, Mathf, Random, LayerMask, AnimationCurve, Ray): plain replacement so the game's code runs; not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 one => new Vector2(1, 1);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 right => new Vector2(1, 0);
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => (float)Math.Sqrt(x * x + y * y);
    public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    public static float Angle(Vector2 a, Vector2 b) {
      float d = (float)Math.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
      return d < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg;
    }
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0) { }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
  }

  public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      axis = axis.normalized;
      double h = angle * Mathf.Deg2Rad / 2;
      float s = (float)Math.Sin(h);
      return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
    }

    // Unity's order: z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
      AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public Vector3 eulerAngles {
      get {
        float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - w * x);
        float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
        double ex = Math.Asin(Math.Clamp(-m12, -1f, 1f)), ey, ez;
        if (Math.Abs(m12) < 0.9999f) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
        else { ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)); ez = 0; }
        return new Vector3(Deg(ex), Deg(ey), Deg(ez));
      }
      set { this = Euler(value); }
    }
    static float Deg(double r) { float d = (float)(r * 180 / Math.PI) % 360; return d < 0 ? d + 360 : d; }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      // v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
      float cx = q.y * v.z - q.z * v.y, cy = q.z * v.x - q.x * v.z, cz = q.x * v.y - q.y * v.x;
      return new Vector3(
        v.x + 2 * (q.w * cx + q.y * cz - q.z * cy),
        v.y + 2 * (q.w * cy + q.z * cx - q.x * cz),
        v.z + 2 * (q.w * cz + q.x * cy - q.y * cx));
    }
  }

  public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1) { }
    public static Color white => new Color(1, 1, 1);
    public static Color clear => new Color(0, 0, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color yellow => new Color(1, 0.92f, 0.016f);
    public static Color Lerp(Color x, Color y, float t) {
      t = Mathf.Clamp01(t);
      return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
  }

  public static class Mathf {
    public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity;
    public const float Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static float Abs(float f) => Math.Abs(f);
    public static float Min(float a, float b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0, 1);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
  }

  // One generator for the whole game, reseeded by Engine.Reset so runs repeat.
  public static class Random {
    /// <summary>
    /// System.Random is a different generator from Unity's, so a given seed yields other values
    /// than Unity gives for the same seed.
    /// </summary>
    static System.Random rng = new System.Random(0);
    static int _seed;
    public static int seed { get => _seed; set { _seed = value; rng = new System.Random(value); } }
    /// <summary>
    /// NextDouble never returns 1, so value lies in [0, 1), whereas Unity's Random.value can also
    /// return 1.
    /// </summary>
    public static float value => (float)rng.NextDouble();
    /// <summary>
    /// The result never reaches max, while Unity's float Range includes both ends.
    /// </summary>
    public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
    public static Vector3 insideUnitSphere {
      get {
        while (true) {
          var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
          if (v.sqrMagnitude <= 1) return v;
        }
      }
    }
  }

  public struct LayerMask {
    // The host fills the names it uses; index = layer number.
    public static string[] layerNames = NewNames();
    static string[] NewNames() {
      var n = new string[32];
      Array.Fill(n, "");
      n[0] = "Default";
      n[5] = "UI";
      return n;
    }
    public int value;
    public static int NameToLayer(string name) => Array.IndexOf(layerNames, name);
    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
  }

  public struct Keyframe {
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
  }

  [Serializable]
  public class AnimationCurve {
    public Keyframe[] keys;
    public AnimationCurve() : this(new Keyframe[0]) { }
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    // Piecewise linear between the keys, clamped at the ends.
    public float Evaluate(float t) {
      if (keys.Length == 0) return 0;
      if (t <= keys[0].time) return keys[0].value;
      for (int i = 1; i < keys.Length; i++) {
        Keyframe a = keys[i - 1], b = keys[i];
        // Between keys the line is straight, so keys (0, 0) and (1, 10) give 2.5 at t = 0.25;
        // Unity's AnimationCurve instead interpolates with each key's tangents, which Keyframe
        // here lacks.
        if (t <= b.time) return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
      }
      return keys[keys.Length - 1].value;
    }
  }

  public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
  }
}
