// Stand-in for EasyTouch 3.x: plain replacement, touches come from the host; not the asset's code.
using UnityEngine;

public class EasyTouch {
  public delegate void TouchDownHandler(Gesture gesture);

  public static event TouchDownHandler On_TouchDown;

  public static void Touch(Vector2 screenPosition) => On_TouchDown?.Invoke(new Gesture { position = screenPosition });
}

public class Gesture {
  public Vector2 position;
}
