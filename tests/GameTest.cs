using System;
using System.IO;
using System.Linq;
using dorroVia.renvoVik.game;
using dorroVia.renvoVik.main;
using PathologicalGames;
using RenvoVik.Host;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenvoVik.Tests
{
  // Each test plays the host's scenes through the game's own classes, with its own PlayerPrefs file,
  // and fails if the engine logged an exception.
  public abstract class GameTest : IDisposable
  {
    /// <summary>
    /// A temp file per test, so no test reads PlayerPrefs another test wrote; Dispose deletes it.
    /// </summary>
    readonly string _prefs = System.IO.Path.GetTempFileName();

    protected GameTest()
    {
      Scenes.Register();
      Engine.Reset();
      PlayerPrefs.path = _prefs;
    }

    public void Dispose()
    {
      // The exceptions are copied before Reset and checked last, so the engine is reset and the
      // file deleted even when the assertion fails.
      var exceptions = Engine.Exceptions.ToList();
      Engine.Reset();
      File.Delete(_prefs);
      Assert.Empty(exceptions);
    }

    protected static void Load(string scene) { Application.LoadLevel(scene); }

    protected static void Run(float seconds) { Engine.Run(seconds); }

    // Plays input lines as the host does; returns what they print.
    protected static string Do(params string[] lines)
    {
      // Each line's output is appended in input order.
      return string.Concat(lines.Select(Program.Execute));
    }

    // The application started, its start menu shown.
    protected static void StartApp()
    {
      Load("main");
      Run(0.5f);
    }

    // From the menu into a running game with the player spawned.
    protected static void StartGame()
    {
      StartApp();
      Do("press Menu Play");
      Run(0.5f);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static T FromMain<T>() { return Find<MainRoot>().context.injectionBinder.GetInstance<T>(); }

    protected static T FromGame<T>() { return Find<GameRoot>().context.injectionBinder.GetInstance<T>(); }

    protected static PlayerShipView Player { get { return Find<PlayerShipView>(); } }

    /// <summary>
    /// The angle is degrees about z and defaults to 180. Every pool is searched for a prefab of
    /// that name; if none has it, this throws with the name.
    /// </summary>
    protected static T Spawn<T>(string prefab, float x, float y, float angle = 180) where T : SpaceObjectView
    {
      foreach (var p in UnityEngine.Object.FindObjectsOfType<SpawnPool>())
        if (p.prefabs.Any(x => x.name == prefab))
          return p.Spawn(prefab, new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle)).GetComponent<T>();
      throw new ArgumentException(prefab);
    }
  }
}
