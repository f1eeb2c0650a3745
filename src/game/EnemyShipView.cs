/*
 * Enemy ship view that extends rotation with player tracking: after the base rotation step, a
 * rotation model with Player targeting turns the ship toward the injected player model's position
 * with no angle offset.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game
{
  public class EnemyShipView : ShipView
  {
    [SerializeField]
    private EnemyShipModel _model;

    public override SpaceObjectModel Model
    {
      get
      {
        return _model;
      }
    }

    [Inject(SpaceObjectTypeEnum.Player)]
    public SpaceObjectModel PlayerModel
    {
      get;
      set;
    }

    protected override void UpdateRotation(float dt)
    {
      base.UpdateRotation(dt);

      var model = shipModel.rotationSettings.Model;

      if (model == null) return;

      float rotationStep = dt * shipModel.rotationSettings.rotationSpeed;

      // The base call already handled the other targeting modes and does nothing for Player, so
      // Player is the one case matched here.
      switch (model.targeting)
      {
        case Targeting.Player:
          RotateToPoint(this.PlayerModel.Position, rotationStep, 0f);
          break;
      }
    }

  }
}
