/*
 * Singleton front for the unlock-box pool. Initialize must run first: it builds a root object and
 * loads the template from Resources. Create hands out active boxes, and Recycle and RecycleAll
 * return boxes and release their cost GUIs.
 */
using UnityEngine;

public class UnlockItemMgr : Singleton<UnlockItemMgr>
{
	UnlockItemCache cache;
	
	public void Initialize()
	{
		GameObject root = new GameObject(typeof(UnlockItemMgr).Name);
		cache = new UnlockItemCache(root.transform);
		var template = Resources.Load<UnlockBoxMono>("Build_Res/SceneItems/UnlockBox");
		cache.init(template);
	}

	public UnlockBoxMono Create()
	{
		var res = cache?.popItem();
		res.gameObject.SetActive(true);
		return res;
	}

	public void Recycle(UnlockBoxMono unlockItem)
	{
		cache?.pushBackCacheItem(unlockItem);
		unlockItem.OnRecycle();
	}

	public void RecycleAll()
	{
		// OnRecycle runs for each box in use before pushBackAll returns them all to the pool.
		for (int i = 0; i < cache.usedItemList.Count; i++)
		{
			cache.usedItemList[i].OnRecycle();
		}

		cache?.pushBackAll();
	}
}
