/*
 * Moves an asteroid along its facing direction. It destroys itself on hitting the player ship, and
 * when it dies it spawns pooled fragments at random headings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class AsteroidView : SpaceObjectView
  {
    [SerializeField]
    private AsteroidModel _model;
    public override SpaceObjectModel Model { get { return _model; } }
  
    public List<SpaceObjectView> spawnsOnDeath;

    protected override void OnSpawned()
    {
      base.OnSpawned();

      float speed = Random.Range(_model.speedRange.x, _model.speedRange.y);
      // Zeroing velocity first keeps speed left over from the pooled object's previous life out of
      // the new impulse.
      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
      GetComponent<Rigidbody2D>().AddForce(speed * transform.up, ForceMode2D.Impulse);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      SpaceObjectView ship = other.transform.FindFirstParent<SpaceObjectView>();
      if (ship != null && ship.Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        // Damage equals the asteroid's remaining hitpoints.
        ship.Damage(_model.hullSettings.HitpointsLeft);
        Die();
      }
    }

    public override void Die()
    {
      base.Die();

      foreach (SpaceObjectView so in spawnsOnDeath)
      {
        float angle = Random.Range(0.0f, 360.0f);
        // Each fragment comes from the pool named after its own object type.
        PathologicalGames.PoolManager.Pools[so.Model.SpaceObjectType.ToString()].Spawn(so.name, transform.position, Quaternion.Euler(0, 0, angle));
      }
    }
  }
}
