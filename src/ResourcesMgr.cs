/*
 * Loads assets only through Resources.Load by path. assetName is ignored.
 */
using System;
using UnityEngine;


public class ResourcesMgr
{
	public static T Load<T>(string assetPath, string assetName = "") where T : UnityEngine.Object
	{
		return Resources.Load<T>(assetPath);
	}
}
