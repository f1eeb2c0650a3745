/*
 * Tween components animate one property from a start to an end value over time seconds. The base
 * class computes progress p and calls Apply, and subclasses lerp an Image or Text color, a local
 * position offset or particle start alpha. Reset calls Begin first, so a subclass can capture its
 * start state before Apply(0) runs. With playOnEnable set, enabling the object restarts the tween.
 * Otherwise only ResetAndPlay starts it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace dorroVia.Common {
  // Applies Lerp(from, to, elapsed / time) each frame while playing, then stops at the end.
  public abstract class Tween : MonoBehaviour {
    public float time = 1;
    public bool playOnEnable = true;

    float _elapsed;

    public bool IsPlaying { get; private set; }

    void OnEnable() {
      if (playOnEnable) {
        ResetAndPlay();
      }
    }

    // Rewinds to the start; playing or not stays as it was.
    public void Reset() {
      _elapsed = 0;
      Begin();
      if (IsPlaying) {
        Apply(0);
      }
    }

    public void ResetAndPlay() {
      IsPlaying = true;
      Reset();
    }

    void Update() {
      if (!IsPlaying) {
        return;
      }
      _elapsed += Time.deltaTime;
      // For example, time 0.3 and elapsed 0.15 give p 0.5. A time of zero or less jumps straight
      // to the end.
      float p = time > 0 ? Mathf.Clamp01(_elapsed / time) : 1;
      Apply(p);
      if (p >= 1) {
        IsPlaying = false;
      }
    }

    protected virtual void Begin() {
    }

    protected abstract void Apply(float p);
  }

  public class TweenImageColor : Tween {
    public Color colorFrom = Color.white;
    public Color colorTo = Color.white;

    protected override void Apply(float p) {
      GetComponent<Image>().color = Color.Lerp(colorFrom, colorTo, p);
    }
  }

  public class TweenTextColor : Tween {
    public Color colorFrom = Color.white;
    public Color colorTo = Color.white;

    protected override void Apply(float p) {
      GetComponent<Text>().color = Color.Lerp(colorFrom, colorTo, p);
    }
  }

  public class TweenDeltaRectPosition : Tween {
    public Vector3 delta;

    Vector3 _start;

    protected override void Begin() {
      _start = transform.localPosition;
    }

    protected override void Apply(float p) {
      // With delta (0, 80, 0) and p 0.5, the object sits 40 units above where it started.
      transform.localPosition = _start + delta * p;
    }
  }

  public class TweenParticlesAlpha : Tween {
    public float alphaFrom = 0;
    public float alphaTo = 1;

    List<ParticleSystem> _particles;

    protected override void Begin() {
      // The systems are collected again on each reset, including inactive children.
      _particles = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
    }

    protected override void Apply(float p) {
      foreach (var ps in _particles) {
        Color c = ps.startColor;
        c.a = Mathf.Lerp(alphaFrom, alphaTo, p);
        ps.startColor = c;
      }
    }
  }
}
