// The host's part: what the Unity player does. Loads a scene, then plays the input lines of standard input:
//   wait S | touch X Y | press OBJECT METHOD [true|false] | look
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using dorroVia.renvoVik.game;
using UnityEngine;
using UnityEngine.UI;

namespace RenvoVik.Host
{
  public static class Program
  {
    /// <summary>
    /// With no argument the logo scene is loaded first.
    /// </summary>
    public static void Main(string[] args)
    {
      Scenes.Register();
      Application.LoadLevel(args.Length > 0 ? args[0] : "logo");
      string line;
      while ((line = Console.ReadLine()) != null)
      {
        // Blank lines are skipped before the echo, so they leave no "> " line in the output.
        if (line.Trim().Length == 0) continue;
        // Each command is echoed ahead of its output, so a reader can tell which command printed
        // what.
        Console.WriteLine("> " + line);
        try
        {
          Console.Write(Execute(line));
        }
        catch (IndexOutOfRangeException)
        {
          // Only a line with too few words is caught here. A number or flag that fails to parse
          // throws out of Main and ends the run.
          Console.WriteLine("missing arguments: " + line);
        }
      }
    }

    // Plays one input line; returns what it prints.
    public static string Execute(string line)
    {
      // Runs of spaces give no empty words. A blank line would fail on words[0], but Main never
      // passes one.
      var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      switch (words[0])
      {
        case "wait":
          Engine.Run(Number(words[1]));
          return "";
        case "touch":
          EasyTouch.Touch(new Vector2(Number(words[1]), Number(words[2])));
          return "";
        case "press":
          // The words after the method name are its arguments, each parsed by bool.Parse. Their
          // count picks the overload.
          return Press(words[1], words[2], words.Skip(3).Select(bool.Parse).Cast<object>().ToArray());
        case "look":
          return Look();
      }
      return "unknown command: " + words[0] + "\n";
    }

    static float Number(string s)
    {
      // Invariant culture, so "0.5" parses the same under any locale.
      return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Calls a public method of the named object or of one of its components, as a UI button's onClick does.
    static string Press(string objectName, string method, object[] args)
    {
      // Names need not be unique: the first match in hierarchy order wins, inactive objects
      // included.
      var go = AllObjects().FirstOrDefault(x => x.name == objectName);
      if (go == null) return "no object " + objectName + "\n";
      // The object itself is tried before its components. The first public method with that name
      // and argument count is invoked.
      foreach (object target in new object[] { go }.Concat(go.GetComponents<Component>()))
      {
        var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) continue;
        m.Invoke(target, args);
        return "";
      }
      return "no method " + method + " on " + objectName + "\n";
    }

    // Every object of the loaded scenes, active or not, in hierarchy order.
    static IEnumerable<GameObject> AllObjects()
    {
      // Distinct keeps a root with many children from being listed once per child.
      var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => { while (t.parent != null) t = t.parent; return t; }).Distinct();
      return roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
    }

    // What the screen shows: the active UI texts and every live space object.
    public static string Look()
    {
      var s = new StringBuilder();
      foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0))
        s.AppendLine("text " + text.name + ": " + text.text.Replace("\n", " | "));
      foreach (var so in UnityEngine.Object.FindObjectsOfType<SpaceObjectView>())
      {
        var h = so.Model.hullSettings;
        // "0.#" drops a zero fraction: 5 prints as "5", 2.5 as "2.5".
        s.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} at ({2:0.0}, {3:0.0}) hp {4:0.#}/{5:0.#} shields {6:0.#}/{7:0.#}",
          so.Model.SpaceObjectType, so.name, so.transform.position.x, so.transform.position.y, h.HitpointsLeft, h.HitpointsMax, h.ShieldsLeft, h.ShieldsMax));
      }
      return s.ToString();
    }
  }
}
