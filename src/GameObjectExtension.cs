/*
 * Extends GameObject to return an existing component of a type, adding one first if none exists.
 */
using UnityEngine;

/**
 * GetComponent扩展类
 */
public static class GameObjectExtension {

	/**
	 * 若GO上有Component T,return之；反之，加上Component T,再return之
	 */
	public static T GetOrAddComponent<T>(this GameObject g) where T:Component
	{
		T t = g.GetComponent<T>();
		// Uses Unity's bool conversion, so a destroyed component also counts as missing.
		if(!t)
		{
			t = g.AddComponent<T>();
		}
		return t;
	}
}
