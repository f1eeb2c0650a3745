// Stand-in for the BezierSpline script (a chain of cubic Bezier segments): plain replacement; not the original script.
using UnityEngine;

public class BezierSpline : MonoBehaviour {
  private const int SamplesPerSegment = 50;

  // Local control points, 3n+1: segment i uses points 3i..3i+3.
  public Vector3[] points;

  private int Segments => (points.Length - 1) / 3;

  public Vector3 GetPoint(float t) {
    int i;
    if (t >= 1f) {
      i = Segments - 1;
      t = 1f;
    } else {
      t = Mathf.Max(t, 0f) * Segments;
      i = (int)t;
      t -= i;
    }
    float u = 1f - t;
    var p = points[3 * i] * (u * u * u) + points[3 * i + 1] * (3f * u * u * t) + points[3 * i + 2] * (3f * u * t * t) + points[3 * i + 3] * (t * t * t);
    return transform.TransformPoint(p);
  }

  public float GetLength() {
    int steps = Segments * SamplesPerSegment;
    float length = 0f;
    var prev = GetPoint(0f);
    for (int k = 1; k <= steps; k++) {
      var next = GetPoint((float)k / steps);
      length += Vector3.Distance(prev, next);
      prev = next;
    }
    return length;
  }
}
