/*
 * Keeps the injected PlayerModel in step with the social service's cloud save. A connection report
 * triggers a load. Loaded XML is deserialized into a new PlayerModel, and its values are copied
 * into the injected model. A SaveGameSignal serializes the model to XML and passes the string to
 * the service. Listeners are added in Start and removed in OnDestroy, so no callbacks reach a
 * destroyed view.
 */
namespace dorroVia.renvoVik.main
{
  using dorroVia.renvoVik.main.social;
  using dorroVia.renvoVik.main.social.events;
  using System;
  using System.IO;
  using System.Xml.Serialization;
  using strange.extensions.mediation.impl;
  using UnityEngine;

  public class PlayerModelView : View
  {
    [Inject] public ISocialService social { get; set; }
    [Inject] public PlayerModel model { get; set; }
    [Inject] public SaveGameSignal saveSignal { get; set; }
    [Inject] public LogSignal logSignal { get; set; }

    #region MonoBehaviour

    protected override void Start()
    {
      base.Start();

      social.ConnectedSignal.AddListener(OnConnected);
      social.GameSavedSignal.AddListener(OnGameSaved);
      social.GameLoadedSignal.AddListener(OnGameLoaded);

      saveSignal.AddListener(Save);
    }

    protected override void OnDestroy()
    {
      social.ConnectedSignal.RemoveListener(OnConnected);
      social.GameSavedSignal.RemoveListener(OnGameSaved);
      social.GameLoadedSignal.RemoveListener(OnGameLoaded);

      saveSignal.RemoveListener(Save);

      base.OnDestroy();
    }

    #endregion

    #region Private

    private void OnConnected(bool success, string message)
    {
      social.Load();
    }

    private void OnGameSaved(bool success, string message)
    {
      if (success) logSignal.Dispatch(new LogModel("PlayerModel saved.", "green"));
    }

    private void OnGameLoaded(bool success, string data)
    {
      // Empty or whitespace-only data is skipped, which leaves the current model untouched, for
      // example when nothing has been saved yet.
      if (success && data.Trim().Length > 0)
      {
        logSignal.Dispatch(new LogModel(data, "green"));

        TextReader reader = new StringReader(data);
        XmlSerializer serializer = new XmlSerializer(typeof (PlayerModel));

        PlayerModel player = (PlayerModel) serializer.Deserialize(reader);

        // The parsed values go into the existing injected instance through CopyFrom, so the
        // reference other objects already hold stays the same.
        model.CopyFrom(player);

        logSignal.Dispatch(new LogModel("PlayerModel loaded.", "green"));
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Runs when SaveGameSignal is dispatched. The outcome arrives later through GameSavedSignal
    /// and OnGameSaved.
    /// </summary>
    public void Save()
    {
      XmlSerializer serializer = new XmlSerializer(typeof (PlayerModel));
      System.IO.StringWriter writer = new System.IO.StringWriter();
      serializer.Serialize(writer, model);

      social.Save(writer.ToString());
    }

    #endregion
  }
}
