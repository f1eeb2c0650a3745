/*
 * Wraps a log message with a color and timestamp and builds its rich-text form once, in the
 * constructor, so ToString just returns that stored string. A LogType picks its color from a
 * shared static table, and a plain string converts implicitly to a white entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using strange.extensions.context.impl;

public class LogModel
{
  public string Color { get { return _color; } }
  public string Log { get { return _log; } }
  public DateTime Time { get { return _time; } }

  string _color, _log;
  DateTime _time;
  string _fullLog;
  static Dictionary<LogType, string> _colors;

  static LogModel ()
  {
    _colors = new Dictionary<LogType, string>();
    _colors.Add(LogType.Assert, "red");
    _colors.Add(LogType.Log, "white");
    _colors.Add(LogType.Warning, "yellow");
    _colors.Add(LogType.Exception, "red");
    _colors.Add(LogType.Error, "red");
  }

  public LogModel (string log, string color)
  {
    this._color = color;
    this._log = log;
    this._time = DateTime.Now;

    // DateTime.Now is read a second time here, so the shown time can differ slightly from Time.
    // For example, color "red" and log "Boom" at 14:05:09.123 give
    // "<color=red><b>14:05:09.123:</b> Boom</color>".
    _fullLog = string.Format("<color={0}><b>{1}:</b> {2}</color>", _color, DateTime.Now.ToString("HH:mm:ss.fff"), _log);
  }

  public LogModel (string log, LogType type) : this(log, _colors[type])
  {
  }

  override public string ToString()
  {
    return _fullLog;
  }

  public static implicit operator LogModel (string log)
  {
    return new LogModel(log, "white");
  }
}
