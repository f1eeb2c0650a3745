// Stand-in for Unity's UI (UnityEngine.UI.Graphic, Text, Image) and the UnityEngine.EventSystems namespace (which the game only imports; EventSystem is its one plain type): plain replacement so the game's code runs; not Unity's code.
namespace UnityEngine.UI {
  [RequireComponent(typeof(RectTransform))]
  public abstract class Graphic : MonoBehaviour {
    public Color color = Color.white;
  }

  public class Text : Graphic {
    public string text = "";
  }

  public class Image : Graphic { }
}

namespace UnityEngine.EventSystems {
  public class EventSystem : MonoBehaviour { }
}
