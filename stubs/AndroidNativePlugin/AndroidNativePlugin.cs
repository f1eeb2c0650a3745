// Stand-in for the Android Native Plugin (Google Analytics, Google Play sign-in and saved games): plain replacement, no Google service is reached; not the plugin's code.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidGoogleAnalytics {
  public static AndroidGoogleAnalytics Instance { get; } = new AndroidGoogleAnalytics();
  public readonly List<string> sent = new List<string>();

  public void StartTracking() => Send("StartTracking");

  public void SendEvent(string category, string action, string label) => Send("Event " + category + "/" + action + "/" + label);

  public void SendView(string screen) => Send("View " + screen);

  // What would go to Google Analytics is kept and written to the log.
  void Send(string hit) {
    sent.Add(hit);
    Debug.Log("Analytics: " + hit);
  }
}

public class GooglePlayConnection {
  public static GooglePlayConnection Instance { get; } = new GooglePlayConnection();

  public void Connect(Action<bool, string> onResult) => onResult(true, "connected");
}

public class GooglePlayManager {
  public static GooglePlayManager Instance { get; } = new GooglePlayManager();

  public void LoadLeaderBoards(Action<bool, string> onResult) => onResult(true, "leaderboards loaded");
}

public class GooglePlaySavedGamesManager {
  public static GooglePlaySavedGamesManager Instance { get; } = new GooglePlaySavedGamesManager();

  public void Save(string snapshotName, string data, Action<bool, string> onResult) {
    PlayerPrefs.SetString("GooglePlaySavedGame." + snapshotName, data);
    onResult(true, "saved");
  }

  public void Load(string snapshotName, Action<bool, string> onResult) =>
    onResult(true, PlayerPrefs.GetString("GooglePlaySavedGame." + snapshotName, ""));
}
