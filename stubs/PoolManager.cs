// Stand-in for the PathologicalGames PoolManager plug-in: a pool made on first use spawns new
// instances of the Resources prefab POOL/NAME under its own object. Nothing is despawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        public new SpawnPool this[string poolName]
        {
            get
            {
                if (!ContainsKey(poolName))
                {
                    Add(poolName, new SpawnPool(poolName));
                }
                return base[poolName];
            }
        }
    }

    public class SpawnPool
    {
        public readonly Transform group;

        public SpawnPool(string poolName)
        {
            group = new GameObject(poolName).transform;
        }

        public Transform Spawn(string prefabName)
        {
            Transform spawned = Object.Instantiate(Resources.Load<GameObject>(group.name + "/" + prefabName)).transform;
            spawned.SetParent(group);
            return spawned;
        }
    }
}
