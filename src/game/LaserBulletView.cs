/*
 * Draws a laser beam as a set of line renderers running from PositionFrom to PositionTo. The laser
 * states write Alpha and the end points, and Update copies them into every line each frame, fading
 * the colour's alpha and scaling the width by Alpha. CalculatePositions aims the beam from the
 * source along its rotated right axis for the model's distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dorroVia.renvoVik.game {
  public class LaserBulletView : BulletView {
    [Serializable]
    public class LineData {
      public LineRenderer renderer;
      public Color color;
      public float width;
    }
    
    [SerializeField]
    LaserBulletModel _model;
    
    public List<LineData> lines;
    public float Alpha { get; set; }

    public Vector2 PositionFrom { get; set; }
    public Vector2 PositionTo { get; set; }

    LaserWarmupBulletState _warmupState = new LaserWarmupBulletState();
    LaserCooloffBulletState _cooloffState = new LaserCooloffBulletState();
    LaserFireBulletState _fireState = new LaserFireBulletState();

    public override WarmupBulletState WarmupState {
      get { return _warmupState; }
    }

    public override CooloffBulletState CooloffState {
      get { return _cooloffState; }
    }
    
    public override FireBulletState FireState {
      get { return _fireState; }
    }

    public override BulletModel Model {
      get { return _model; }
    }

    protected override void Awake() {
      base.Awake();
    }

    protected override void Update() {
      base.Update();
      UpdateLines();
    }

    void UpdateLines() {
      foreach (var line in lines) {
        line.renderer.SetPosition(0, PositionFrom);
        line.renderer.SetPosition(1, PositionTo);
        Color color = line.color;
        color.a = Alpha;
        line.renderer.SetColors(color, color);
        // Width follows Alpha: with Alpha 0.5 and a line width of 0.2 the beam is drawn 0.1 wide.
        var width = Alpha * line.width;
        line.renderer.SetWidth(width, width);
      }
    }

    public override void Shoot(Transform source, int layer, float time, bool shooting) {
      // Lifetime leaves out warmup and cooloff: time 5 with warmup 1 and cooloff 1 gives 3.
      Lifetime = time - Model.warmupTime - Model.cooloffTime;
      base.Shoot(source, layer, time, shooting);
    }

    public void CalculatePositions() {
      // (-y, x) turns Source.right a quarter turn counterclockwise, so a right axis of (1,0) gives
      // (0,1).
      Vector2 direction = new Vector2(-Source.right.y, Source.right.x).normalized;
      PositionFrom = Utils.ToVector2(Source.transform.position);
      PositionTo = PositionFrom + _model.distance * direction;
    }
  }
}
