/*
 * A serializable ScriptableObject asset holding an overall version number and, for each asset
 * path, a hash tag, version number and file size.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarvaFen
{
	///struct
	[System.Serializable]
	public class ALAssetBundleVersionInfo {
		public string assetPath;
		public string hashTag;
        public long versionNum;
        public long fileSize;
    }

	///class
	public class ALSOAssetBundleVersionSet : ScriptableObject {
        public long versionNum;
        public List<ALAssetBundleVersionInfo>  versionInfoList = new List<ALAssetBundleVersionInfo>();
	}
}
