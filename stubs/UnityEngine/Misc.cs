// Stand-in for Unity's camera, screen, audio, particles, line renderer, Debug and PlayerPrefs (UnityEngine.Camera, Screen, AudioSource, ParticleSystem, LineRenderer, Debug, LogType, PlayerPrefs): plain replacement so the game's code runs; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public static class Screen {
    /// <summary>
    /// Plain writable fields with a fixed default; Unity's Screen.width and height are read-only
    /// and follow the real display.
    /// </summary>
    public static int width = 720, height = 1280;
  }

  // Orthographic, looking along +z from transform.position (its rotation is ignored).
  public class Camera : Behaviour {
    public float orthographicSize = 5;
    public float aspect => (float)Screen.width / Screen.height;

    public static Camera main => Engine.Scene(true).Where(g => g.tag == "MainCamera")
      .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    public Vector3 WorldToScreenPoint(Vector3 p) {
      var c = transform.position;
      return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) * Screen.width + Screen.width / 2f,
        (p.y - c.y) / (2 * orthographicSize) * Screen.height + Screen.height / 2f, p.z - c.z);
    }

    public Ray ScreenPointToRay(Vector3 p) {
      var c = transform.position;
      return new Ray(new Vector3((p.x - Screen.width / 2f) / Screen.width * 2 * orthographicSize * aspect + c.x,
        (p.y - Screen.height / 2f) / Screen.height * 2 * orthographicSize + c.y, c.z), Vector3.forward);
    }
  }

  public class AudioSource : Behaviour {
    public float volume = 1;
    public bool isPlaying { get; private set; }
    /// <summary>
    /// Only sets the flag: no sound plays and isPlaying stays true until Stop, whereas Unity's goes
    /// false when the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
  }

  public class ParticleSystem : Component {
    public int maxParticles = 1000;
    public float startLifetime = 5;
    public Color startColor = Color.white;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    /// <summary>
    /// Empty here; Unity's Clear removes the live particles.
    /// </summary>
    public void Clear() { }
  }

  public class LineRenderer : Component {
    [SerializeField] Vector3[] positions = new Vector3[2];
    public Color startColor = Color.white, endColor = Color.white;
    public float startWidth = 1, endWidth = 1;
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
  }

  public enum LogType { Error, Assert, Warning, Log, Exception }

  public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
    // Also counted in Engine.Exceptions.
    public static void LogException(Exception e) {
      if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
      var text = e.GetType().Name + ": " + e.Message;
      Engine.Exceptions.Add(text);
      var line = e.StackTrace?.Split('\n')[0].Trim();
      Console.WriteLine("Exception: " + text + (line == null ? "" : " " + line));
    }
  }

  // All keys in one file, one "key<TAB>type<TAB>value" line each (key and value URI-escaped).
  public static class PlayerPrefs {
    static string _path = "playerprefs.txt";
    static Dictionary<string, object> data;
    public static string path { get => _path; set { _path = value; data = null; } }

    static Dictionary<string, object> Data {
      get {
        if (data != null) return data;
        data = new Dictionary<string, object>();
        if (File.Exists(_path))
          foreach (var line in File.ReadAllLines(_path)) {
            var f = line.Split('\t');
            if (f.Length < 3) continue;
            var v = Uri.UnescapeDataString(f[2]);
            data[Uri.UnescapeDataString(f[0])] = f[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
              : f[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
          }
        return data;
      }
    }

    static void Set(string key, object value) {
      Data[key] = value;
      // Each set rewrites the whole file at once; Unity's PlayerPrefs writes to disk on Save or on
      // quit.
      Save();
    }
    static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value);
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    static void Save() => File.WriteAllLines(_path, Data.Select(p => Uri.EscapeDataString(p.Key) + "\t"
      + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
      + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
  }
}
