/*
 * Base for collectible powerups. It sends the item straight down at a random speed, and on contact
 * with the player lets the subclass apply its effect before the shared collection step.
 */
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public abstract class PowerupView : SpaceObjectView
  {
    public PowerupModel powerupModel { get { return Model as PowerupModel; } }

    [Inject]
    public CollectPowerupSignal collectPowerupSignal { get; set; }

    protected override void OnSpawned()
    {
      base.OnSpawned();

      // Apply a force downwards to send it towards the player
      float speed = Random.Range(powerupModel.speedRange.x, powerupModel.speedRange.y);
      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
      // The fixed (0, -1) direction ignores the object's rotation, unlike asteroids and mines.
      GetComponent<Rigidbody2D>().AddForce(speed * new Vector2(0, -1), ForceMode2D.Impulse);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      PlayerShipView ship = other.transform.FindFirstParent<PlayerShipView>();
      if (ship != null && ship.Model.SpaceObjectType == SpaceObjectTypeEnum.Player)
      {
        CollectPowerup(ship);
      }
    }

    protected virtual void CollectPowerup(PlayerShipView ship)
    {
      ship.CollectPowerup(powerupModel);

      // The powerup is despawned before the signal is sent.
      Despawn();
      collectPowerupSignal.Dispatch(powerupModel);
    }
  }
}
