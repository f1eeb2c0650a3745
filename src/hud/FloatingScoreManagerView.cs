/*
 * Listens for destroyed space objects and pops up a floating score for enemies, asteroids and
 * portals. It takes a label from the "FloatingScores" pool and hands it the shared range settings,
 * the object's score and the object's position. FloatingScoreManagerModel holds the min and max
 * ranges that FloatingScoreView maps each score onto.
 */
using System;
using dorroVia.Common;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FloatingScoreManagerModel
{
    /// <summary>
    /// scoreMin and scoreMax bound the score range. The other pairs give the colour, scale and
    /// lifetime used at each end of that range.
    /// </summary>
    public float scoreMin;
    public float scoreMax;
    public Color colorMin;
    public Color colorMax;
    public float sizeMin;
    public float sizeMax;
    public float durationMin;
    public float durationMax;
}

public class FloatingScoreModel
{
    public float score;
    public Color color;
    public float size;
    public Vector2 position;
}

namespace dorroVia.renvoVik.hud
{
    public class FloatingScoreManagerView : View
    {
        public FloatingScoreManagerModel managerModel;

        #region dependencies

        [Inject]
        public dorroVia.renvoVik.game.SpaceObjectDestroyedSignal spaceObjectDestroyedSignal { get; set; }

        #endregion dependencies


        protected override void Start()
        {
            base.Start();

            // The listener is added in Start and removed in OnDestroy, so the signal keeps no
            // handler for a destroyed manager.
            spaceObjectDestroyedSignal.AddListener(onSpaceObjectDestroyed);
        }

        protected override void OnDestroy()
        {
            spaceObjectDestroyedSignal.RemoveListener(onSpaceObjectDestroyed);
            base.OnDestroy();
        }

        private void onSpaceObjectDestroyed(dorroVia.renvoVik.game.SpaceObjectModel soModel)
        {
            // Any other object type is ignored and produces no label.
            if (soModel.SpaceObjectType == game.SpaceObjectTypeEnum.Enemy ||
                soModel.SpaceObjectType == game.SpaceObjectTypeEnum.Asteroid ||
                soModel.SpaceObjectType == game.SpaceObjectTypeEnum.Portal)
            {
				var com = PathologicalGames.PoolManager.Pools ["FloatingScores"].Spawn ("FloatingScore");
				var floatingView = com.GetComponent<dorroVia.renvoVik.game.FloatingScoreView> ();
                floatingView.SetScore(managerModel, soModel.score, soModel.Position);
            }
        }
    }
}
