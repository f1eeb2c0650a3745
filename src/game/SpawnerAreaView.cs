/*
 * Every delay seconds of physics time, rolls once per listed object and spawns each success from
 * the pool named after its space object type. Each object appears at a random point across width,
 * with the fixed angle.
 */
using PathologicalGames;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace dorroVia.renvoVik.game {
    public class SpawnerAreaView : View {
      [System.Serializable]
      public class ObjectSpawn {
        public SpaceObjectView so;
        public float chance;
      }
    
      public List<ObjectSpawn> objects;
      public float width = 1f;
      public float delay = 0.1f;
      public float angle = 180f;

      private float delayCtr;
      
      void FixedUpdate() {
        if (delayCtr < delay) {
          delayCtr += Time.fixedDeltaTime;
        } else {
          delayCtr = 0;
          TrySpawn();
        }
      }
      
      void TrySpawn() {
        foreach (var objSpawn in objects) {
          var chance = Random.value;
          if (chance < objSpawn.chance) {
            // The offset spans -width/2..width/2 around the area's position: width 4 gives -2..2.
            var px = Random.Range(0f, width) - width / 2;
            PoolManager.Pools[objSpawn.so.Model.SpaceObjectType.ToString()].Spawn(objSpawn.so.name, transform.position + new Vector3(px, 0, 0), Quaternion.Euler(0, 0, angle));
          }
        }
      }
    }
}
