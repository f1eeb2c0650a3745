namespace dorroVia.renvoVik.game {
  // Each name is also the name of the pool its objects are spawned from.
  public enum SpaceObjectTypeEnum {
    Player,
    Enemy,
    Portal,
    Asteroid,
    Mine,
    WormHole,
    Powerup
  }

  public enum Direction {
    None,
    Left,
    Right
  }

  public enum Targeting {
    Direction,
    Velocity,
    Angle,
    Player
  }

  // Names match the player's powerup sounds.
  public enum PowerupType {
    Weapon,
    Repair,
    ShieldUpgrade,
    HullUpgrade
  }
}
