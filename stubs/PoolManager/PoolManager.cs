// Stand-in for the Pool Manager plug-in (PathologicalGames): PoolManager.Pools, SpawnPool (reuses
// despawned instances) and AreaTargetTracker (tracked objects within range).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get { return _pools[poolName]; }
		}

		internal void Add(SpawnPool pool)
		{
			_pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool registered;
			if (_pools.TryGetValue(pool.poolName, out registered) && registered == pool)
			{
				_pools.Remove(pool.poolName);
			}
		}

		internal void Clear()
		{
			_pools.Clear();
		}
	}

	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

		static PoolManager()
		{
			Engine.Resetting += Pools.Clear;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		private readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();
		private readonly Dictionary<Transform, List<Transform>> _despawned = new Dictionary<Transform, List<Transform>>();

		private void Awake()
		{
			PoolManager.Pools.Add(this);
		}

		private void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform instance = null;
			List<Transform> free;
			if (_despawned.TryGetValue(prefab, out free))
			{
				while (instance == null && free.Count > 0)
				{
					instance = free[free.Count - 1];
					free.RemoveAt(free.Count - 1);
				}
			}
			if (instance == null)
			{
				instance = Instantiate(prefab, pos, rot);
				instance.parent = transform;
				_prefabOf[instance] = prefab;
			}
			instance.position = pos;
			instance.rotation = rot;
			instance.gameObject.SetActive(true);
			// SendMessage reaches only the instance's root object and passes no argument, whereas
			// Pool Manager broadcasts OnSpawned to children too, with the pool as argument.
			instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			// An instance this pool did not spawn throws KeyNotFoundException here, whereas Pool
			// Manager logs an error.
			Transform prefab = _prefabOf[instance];
			List<Transform> free;
			if (!_despawned.TryGetValue(prefab, out free))
			{
				_despawned[prefab] = free = new List<Transform>();
			}
			if (free.Contains(instance))
			{
				return;
			}
			instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			free.Add(instance);
		}
	}

	public class AreaTargetTracker : MonoBehaviour
	{
		public float range;
		public List<Transform> trackedObjects = new List<Transform>();
		public List<Transform> targets = new List<Transform>();

		private void Update()
		{
			targets.Clear();
			foreach (var tracked in trackedObjects)
			{
				if (tracked != null && tracked.gameObject.activeInHierarchy && Vector3.Distance(tracked.position, transform.position) <= range)
				{
					targets.Add(tracked);
				}
			}
		}
	}
}
