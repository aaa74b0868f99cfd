/*
 * Keeps two registries for collectable scene objects. CollectedManager maps Unity instance ids to
 * ICollected handlers. Lookups key on GameObject.GetInstanceID, so a registration must use that
 * same id to be found. CollectModelPool keeps one queue of spare GameObjects per Resources path.
 * Its Dequeue reuses a queued object, or else loads and instantiates the prefab under a shared
 * parent created on first need.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectedManager
{
	private Dictionary<int, ICollected> m_map;
	public CollectedManager()
	{
		m_map = new Dictionary<int, ICollected>();
	}

	/// <summary>
	/// 添加可碰撞物品
	/// </summary>
	/// <param name="instanceid"></param>
	/// <param name="coll"></param>
	/// <returns></returns>
	public bool	AddICollect(int instanceid,ICollected coll)
	{
		// A duplicate id keeps the first handler and reports false.
		if(m_map.ContainsKey(instanceid) == false)
		{
			m_map.Add(instanceid, coll);
			return true;
		}

		return false;
	}
	/// <summary>
	/// 获取可碰撞物品
	/// </summary>
	/// <param name="Model"></param>
	/// <returns></returns>
	public ICollected GetCollect(GameObject Model)
	{
		var instance = Model.GetInstanceID();
		if (m_map.ContainsKey(instance))
		{
			return m_map[instance];
		}
		return null;
	}
	/// <summary>
	/// 判断物品是否已经被收集
	/// </summary>
	/// <param name="model"></param>
	/// <returns></returns>
	public bool IsCollected(GameObject model)
	{
		return m_map.ContainsKey(model.GetInstanceID());
	}
}

#region 被碰撞物品对象池

public static class CollectModelPool
{
	public static Dictionary<string, Queue<GameObject>> ModelQue = new Dictionary<string, Queue<GameObject>>();
	static GameObject PoolParent = null;
	#region 清除队列对象
	/// <summary>
	/// Destroys the queued objects for this path but leaves the empty queue in the map.
	/// </summary>
	public static void ClearPathModel(string path)
	{
		if (ModelQue.ContainsKey(path))
		{
			Queue<GameObject> SpecificModelQue = ModelQue[path];
			while (SpecificModelQue.Count > 0)
			{
				GameObject.Destroy(SpecificModelQue.Dequeue());
			}
		}
	}

	public static void ClearAllPathModel()
	{
		foreach (Queue<GameObject> que in ModelQue.Values)
		{
			while (que.Count > 0)
			{
				GameObject.Destroy(que.Dequeue());
			}
		}
	}
	#endregion
	#region 对象池入队

	public static void Enqueue(string path, GameObject collModel)
	{
		if (!ModelQue.ContainsKey(path))
		{
			Queue<GameObject> models = new Queue<GameObject>();
			ModelQue.Add(path, models);
		}
		ModelQue[path].Enqueue(collModel);
	}
	#endregion

	#region 对象池调用
	/// <summary>
	/// An object handed out here belongs to the caller until it is passed back with Enqueue; a
	/// reused object comes back exactly as it was queued, with no reset.
	/// </summary>
	public static GameObject Dequeue(string path)
	{
		if (ModelQue.ContainsKey(path))
		{
			Queue<GameObject> que = ModelQue[path];
			if (que.Count >= 1)
			{
				return que.Dequeue();
			}
		}
		// Returns null when nothing loads from this path under Resources.
		var go = Resources.Load<GameObject>(path);
		if(go == null)
		{
			return null;
		}

		if (PoolParent == null)
		{
			PoolParent = new GameObject("CollectpoolParent");
		}
		var model =  GameObject.Instantiate(go);
		// Only new instances are put under the pool parent; reused ones keep whatever parent they
		// had.
		model.transform.SetParent(PoolParent.transform);
		return model;
	}
	#endregion
}

#endregion
