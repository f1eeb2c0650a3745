/*
 * Implements ISocialService with the Android Native Plugin's Google Play singletons. Connect, Load
 * and Save hand each signal's Dispatch to the plugin as its callback, so listeners get the
 * plugin's bool and string. Leaderboard loading only logs its message. Save and Load both use the
 * one snapshot named by snapshotName.
 */
using dorroVia.renvoVik.main.social.events;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.main.social
{
  // Google Play sign-in, leaderboards and saved game
  public class ANPSocialServiceView : View, ISocialService
  {
    public string snapshotName = "renvoVik";

    public ConnectedSignal ConnectedSignal { get; } = new ConnectedSignal();
    public GameSavedSignal GameSavedSignal { get; } = new GameSavedSignal();
    public GameLoadedSignal GameLoadedSignal { get; } = new GameLoadedSignal();

    public void Connect()
    {
      GooglePlayConnection.Instance.Connect(ConnectedSignal.Dispatch);
    }

    public void LoadLeaderboards()
    {
      GooglePlayManager.Instance.LoadLeaderBoards((success, message) => Debug.Log("Leaderboards: " + message));
    }

    public void Load()
    {
      GooglePlaySavedGamesManager.Instance.Load(snapshotName, GameLoadedSignal.Dispatch);
    }

    public void Save(string data)
    {
      GooglePlaySavedGamesManager.Instance.Save(snapshotName, data, GameSavedSignal.Dispatch);
    }
  }
}
