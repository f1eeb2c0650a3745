/*
 * Moves a wormhole along its facing direction. While the player ship overlaps its trigger, it
 * drains the player every frame. The enter and exit callbacks toggle a flag that Update reads.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class WormHoleView : SpaceObjectView
  {
    [SerializeField]
    private WormHoleModel _model;
    public override SpaceObjectModel Model { get { return _model; } }

    /// <summary>
    /// Resolved through the Player-named binding that SpaceObjectView registers when a space object
    /// initialises.
    /// </summary>
    [Inject(SpaceObjectTypeEnum.Player)]
    public SpaceObjectModel PlayerModel { get; set; }

    private bool _isDamaging;

    protected override void OnSpawned()
    {
      base.OnSpawned();

      float speed = Random.Range(_model.speedRange.x, _model.speedRange.y);
      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
      GetComponent<Rigidbody2D>().AddForce(speed * transform.up, ForceMode2D.Impulse);
    }

    protected override void OnDespawned()
    {
      // Cleared on despawn so a reused wormhole starts out not damaging.
      _isDamaging = false;

      base.OnDespawned();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      SpaceObjectView ship = other.transform.FindFirstParent<SpaceObjectView>();
      if (ship != null && ship.Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        _isDamaging = true;
      }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
      SpaceObjectView ship = other.transform.FindFirstParent<SpaceObjectView>();
      if (ship != null && ship.Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        _isDamaging = false;
      }
    }

    protected override void Update()
    {
      base.Update();

      if (_isDamaging)
      {
        // For example, damagePerSec 10 at 50 frames per second deals 0.2 per frame. Damage then
        // adds difficulty scaling and takes it from shields first.
        PlayerModel.View.Damage(_model.damagePerSec * Time.deltaTime);
      }
    }
  }
}
