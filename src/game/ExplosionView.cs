/*
 * Plays a pooled explosion. On spawn it launches each fragment prefab from the Explosions pool
 * with a random impulse, asks for a screen shake scaled by strength, and restarts every child
 * particle system.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class ExplosionView : LateView
  {
    public List<GameObject> fragments;
    public float strength;

    public Vector2 velocityRange = new Vector2(10, 20);

    private List<ParticleSystem> _particles;

    [Inject]
    public ExplosionSignal explosionSignal { get; set; }

    protected override void Awake()
    {
      base.Awake();
      // Gathered once in Awake and replayed on every spawn.
      _particles = Utils.FindAllChildrenRecursively<ParticleSystem>(transform);
    }

    private void OnSpawned()
    {
      Init(true);

      foreach (GameObject fragment in fragments)
      {
        GameObject go = PathologicalGames.PoolManager.Pools["Explosions"].Spawn(fragment, transform.position, transform.rotation);
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        body.AddForce(Quaternion.Euler(0.0f, 0.0f, Random.Range(0.0f, 360.0f)) * new Vector2(1, 0) * Random.Range(velocityRange.x, velocityRange.y), ForceMode2D.Impulse);
      }

      // Shake
      if (strength > 0)
      {
        // A strength of zero or less skips the shake signal.
        explosionSignal.Dispatch(strength);
      }

      // Particle effects
      foreach (ParticleSystem ps in _particles)
      {
        // Clear removes particles left over from the previous use before playing again.
        ps.Clear();
        ps.Play();
      }
    }
  }
}
