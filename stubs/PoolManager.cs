// Stand-in for PathologicalGames' PoolManager (namespace PathologicalGames): PoolManager.Pools, SpawnPoolsDict and
// SpawnPool.Spawn/Despawn, the members the game uses.
// A SpawnPool registers itself under its poolName (or, when that is empty, its GameObject's name) when it wakes.
// A pool asked for by name that does not exist (the scene file that held it is not rebuilt here) is created on
// demand as a scene root GameObject of that name with a SpawnPool; like any scene object it goes with its scene.
// Spawn reuses a despawned instance of the same prefab or instantiates a new one, puts it under the pool at the
// prefab's position and rotation, activates it and returns its transform. Despawn deactivates the instance and
// keeps it under the pool for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        static readonly SpawnPoolsDict s_Pools = new SpawnPoolsDict();

        public static SpawnPoolsDict Pools
        {
            get { return s_Pools; }
        }
    }

    /// <summary>The live pools by name.</summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

        /// <summary>The pool of that name, created on demand.</summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (m_Pools.TryGetValue(poolName, out pool) && pool != null)
                    return pool;
                pool = new GameObject(poolName).AddComponent<SpawnPool>();
                pool.poolName = poolName;
                Add(pool);
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            m_Pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool registered;
            if (m_Pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool))
                m_Pools.Remove(pool.poolName);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        // Instances this pool made, with their prefab; and the despawned ones waiting for reuse, by prefab.
        readonly Dictionary<Transform, GameObject> m_PrefabOf = new Dictionary<Transform, GameObject>();
        readonly Dictionary<GameObject, List<Transform>> m_Despawned = new Dictionary<GameObject, List<Transform>>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
                poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public Transform Spawn(GameObject prefab)
        {
            Transform inst = null;
            List<Transform> free;
            if (m_Despawned.TryGetValue(prefab, out free))
            {
                while (inst == null && free.Count > 0)
                {
                    Transform t = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    if (t != null)
                        inst = t;
                    else
                        m_PrefabOf.Remove(t);
                }
            }
            if (inst == null)
            {
                inst = Instantiate(prefab).transform;
                m_PrefabOf[inst] = prefab;
            }
            inst.parent = transform;
            inst.position = prefab.transform.position;
            inst.rotation = prefab.transform.rotation;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            GameObject prefab;
            if (instance == null || !m_PrefabOf.TryGetValue(instance, out prefab))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
                return;
            }
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            List<Transform> free;
            if (!m_Despawned.TryGetValue(prefab, out free))
            {
                free = new List<Transform>();
                m_Despawned[prefab] = free;
            }
            if (!free.Contains(instance))
                free.Add(instance);
        }
    }
}
