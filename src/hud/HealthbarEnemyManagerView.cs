/*
 * Attaches a pooled health bar to newly spawned enemies and portals whose hitpoints plus shields
 * reach hitpointsThreshold. Weaker objects get no bar.
 */
using dorroVia.renvoVik.game;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace dorroVia.renvoVik.hud
{
    public class HealthbarEnemyManagerView : View
    {
        #region dependencies

        [Inject]
        public SpaceObjectSpawnedSignal spaceObjectSpawnedSignal { get; set; }   

        #endregion dependencies


        public float hitpointsThreshold = 10.0f;

        protected override void Start()
        {
            base.Start();

            spaceObjectSpawnedSignal.AddListener(onSpaceObjectSpawned);
        }

        protected override void OnDestroy()
        {
            spaceObjectSpawnedSignal.RemoveListener(onSpaceObjectSpawned);
            base.OnDestroy();
        }

        private void onSpaceObjectSpawned(SpaceObjectModel model)
        {
            if (model.SpaceObjectType == SpaceObjectTypeEnum.Enemy || model.SpaceObjectType == SpaceObjectTypeEnum.Portal)
            {
                // Shields count toward the threshold: 6 hitpoints plus 3 shields is 9, under the
                // default 10, so no bar is shown, while 8 plus 2 reaches it.
                float value = model.hullSettings.HitpointsMax + model.hullSettings.ShieldsMax;

                if (value >= hitpointsThreshold)
                {
					var com = PathologicalGames.PoolManager.Pools ["Healthbars"].Spawn ("EnemyHealthbar");
                    var healthbar = com.GetComponent<HealthbarEnemyView>();
					// From here the bar subscribes to the object's own signals and returns itself
					// to the pool on despawn.
					healthbar.SetView (model.View);
                }
            }
        }
    }
}
