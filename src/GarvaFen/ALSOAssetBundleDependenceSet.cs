/*
 * A serializable ScriptableObject asset that lists, for each asset path, the paths it depends on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarvaFen
{
	///struct
	[System.Serializable]
	public class ALAssetBundleDependenceInfo {
		public string assetPath;
		public List<string> dependenceList;
	}

	///class
	public class ALSOAssetBundleDependenceSet : ScriptableObject {
        public List<ALAssetBundleDependenceInfo>  dependenceInfoList = new List<ALAssetBundleDependenceInfo>();
	}
}
