/*
 * Drifts a mine along its facing direction. Touching the player deals the mine's remaining
 * hitpoints and detonates it. Detonation damages players and mines within the model's radius, so
 * blasts can chain.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class MineView : SpaceObjectView
  {
    [SerializeField]
    private MineModel _model;
    public override SpaceObjectModel Model { get { return _model; } }

    protected override void OnSpawned()
    {
      base.OnSpawned();

      float speed = Random.Range(_model.speedRange.x, _model.speedRange.y);
      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
      GetComponent<Rigidbody2D>().AddForce(speed * transform.up, ForceMode2D.Impulse);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      SpaceObjectView ship = other.transform.FindFirstParent<SpaceObjectView>();
      if (ship != null && ship.Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        ship.Damage(_model.hullSettings.HitpointsLeft);
        Die();
      }
    }

    public override void Die()
    {
      base.Die();

      // Damage the player and other mines within the blast radius
      Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, _model.radius);
      foreach (Collider2D hit in hits)
      {
        SpaceObjectView so = hit.transform.FindFirstParent<SpaceObjectView>();
        if (so != null)
        {
          if (so.Model.SpaceObjectType == SpaceObjectTypeEnum.Player || so.Model.SpaceObjectType == SpaceObjectTypeEnum.Mine)
          {
            // This mine's own collider may be among the hits, but base Die already set its
            // hitpoints to 0, so Damage returns early. A neighbouring mine brought to 0 dies and
            // runs its own blast.
            so.Damage(_model.damage);
          }
        }
      }
    }
  }
}
