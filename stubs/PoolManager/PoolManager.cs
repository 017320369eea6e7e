// Stand-in for the PoolManager asset (PathologicalGames): named spawn pools of prefab instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Keeps pools in a static dictionary by poolName, a later pool of the same name replacing the
    /// earlier. Each pool hands back its last despawned instance of a prefab before instantiating a
    /// new one under its own transform. It calls parameterless OnSpawned and OnDespawned by
    /// reflection on every MonoBehaviour under the instance.
    /// </summary>
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get { return _pools[key]; }
        }

        public void Add(SpawnPool pool)
        {
            _pools[pool.poolName] = pool;
        }
    }

    /// <summary>
    /// A pool on its own GameObject: prefabs are registered by name, instances are kept under the
    /// pool's transform and reused once despawned.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        private readonly Dictionary<string, Transform> _prefabs = new Dictionary<string, Transform>();

        private readonly Dictionary<string, Stack<Transform>> _despawned = new Dictionary<string, Stack<Transform>>();

        private readonly Dictionary<Transform, string> _spawned = new Dictionary<Transform, string>();

        public static SpawnPool Create(string poolName)
        {
            SpawnPool pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            pool.poolName = poolName;
            PoolManager.Pools.Add(pool);
            return pool;
        }

        public void AddPrefab(string prefabName, Transform prefab)
        {
            _prefabs[prefabName] = prefab;
        }

        public Transform Spawn(string prefabName)
        {
            Transform instance;
            Stack<Transform> free;
            if (_despawned.TryGetValue(prefabName, out free) && free.Count > 0)
            {
                instance = free.Pop();
            }
            else
            {
                instance = Instantiate(_prefabs[prefabName], transform);
                instance.name = prefabName;
            }
            _spawned[instance] = prefabName;
            instance.gameObject.SetActive(true);
            Notify(instance, "OnSpawned");
            return instance;
        }

        public void Despawn(Transform instance)
        {
            string prefabName;
            if (!_spawned.TryGetValue(instance, out prefabName))
            {
                return;
            }
            _spawned.Remove(instance);
            Notify(instance, "OnDespawned");
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            if (!_despawned.ContainsKey(prefabName))
            {
                _despawned.Add(prefabName, new Stack<Transform>());
            }
            _despawned[prefabName].Push(instance);
        }

        /// <summary>
        /// Calls a parameterless method of that name on every component under the instance, as
        /// the pool's spawn messages do.
        /// </summary>
        private static void Notify(Transform instance, string method)
        {
            foreach (MonoBehaviour behaviour in instance.GetComponentsInChildren<MonoBehaviour>(true))
            {
                System.Reflection.MethodInfo info = behaviour.GetType().GetMethod(method, System.Type.EmptyTypes);
                if (info != null)
                {
                    info.Invoke(behaviour, null);
                }
            }
        }
    }
}
