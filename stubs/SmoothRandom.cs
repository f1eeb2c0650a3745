// Stand-in for the SmoothRandom script (smooth pseudo-random noise): own formula; not the original script.
using System;
using UnityEngine;

public static class SmoothRandom {
  // Each component is the mean of three sines with incommensurate frequencies: smooth, within [-1, 1].
  public static Vector3 GetVector3(float speed) {
    double t = Time.time * speed;
    return new Vector3(Wave(t, 1.0, 1.618, 2.718), Wave(t, 1.414, 2.236, 0.577), Wave(t, 1.732, 0.707, 3.141));
  }

  private static float Wave(double t, double a, double b, double c) =>
    (float)((Math.Sin(t * a) + Math.Sin(t * b + 1.0) + Math.Sin(t * c + 2.0)) / 3.0);
}
