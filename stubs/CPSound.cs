// Stand-in for the CPSound component (origin unknown: a sound played through its AudioSource): plain replacement.
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CPSound : MonoBehaviour {
  public void Play(float volume) {
    var source = GetComponent<AudioSource>();
    source.volume = volume;
    source.Play();
  }

  public void Stop() => GetComponent<AudioSource>().Stop();
}
