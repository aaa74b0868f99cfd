/*
 * Path helpers: fixed asset-bundle locations under Application.persistentDataPath, conversion of
 * full paths to forward-slash paths starting at Assets or Build_Res, extension stripping, and
 * logging string arrays one item per line. GetResourcesPath strips the extension before it
 * normalizes separators.
 */
using UnityEngine;


public static class PathUtils
{
	public static string ABRootDirName = "GameAssetBundles/";
	/// <summary>
	/// Computed once at type initialization, so a later change to ABRootDirName does not update it.
	/// It ends with a slash.
	/// </summary>
	public static string ABRootDir = Application.persistentDataPath + "/" + ABRootDirName;
	
	public static string Resource2AssetBundleInfoFileName = "Resource2AssetBundleInfo.txt";
	/// <summary>
	/// Joined without a separator, because ABRootDir already ends in a slash.
	/// </summary>
	public static string Resource2AssetBundleInfoFileFullName = ABRootDir+Resource2AssetBundleInfoFileName;


    /// <summary>
    /// FullPath --> AssetPath
    /// </summary>
    public static string GetAssetPath(string fullPath)
    {
        // Takes the first match, so "C:/MyAssets/Assets/x" yields "Assets/Assets/x".
        int index = fullPath.IndexOf("Assets");
        return PathUtils.ToLinuxPath(fullPath.Substring(index));
    }

    public static string ToLinuxPath(string path)
    {
        return path.Replace("\\", "/");
    }

    /// <summary>
    /// 将全路径转换为Resources/之后的Path
    /// </summary>
    public static string GetResourcesPath(string fullPath)
    {
        int index = fullPath.IndexOf("Build_Res");
        return PathUtils.ToLinuxPath(DeleteExtension(fullPath.Substring(index)));
    }

    /// <summary>
    /// 删除路径中的扩展名 Assets/AssetsForLua/prefabs/face/tq_renwu_nvquan_03.prefab --> Assets/AssetsForLua/prefabs/face/tq_renwu_nvquan_03
    /// </summary>
    public static string DeleteExtension(string file)
    {
        // Searches the whole path, so a dot in a directory name cuts there when the file has no
        // extension: "a.b/c" becomes "a".
        int index = file.LastIndexOf(".");
        if (index < 0)
            return file;
        return file.Substring(0, index);
    }

    public static void LogAll(string[] strs)
    {
        string total = string.Empty;
        for (int i = 0; i < strs.Length; i++)
        {
            // Every element, including the last, is followed by a newline.
            total += strs[i] + "\n";
        }
        Debug.Log(total);
    }

    public static void LogAll(string prefix,string[] strs)
    {
        string total = string.Empty;
        for (int i = 0; i < strs.Length; i++)
        {
            total += strs[i] + "\n";
        }
        Debug.Log(prefix + "\n" + total);
    }
}
