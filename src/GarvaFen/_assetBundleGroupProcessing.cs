namespace GarvaFen {
    /// <summary>
    /// processing of devcare assetBundle.
    /// </summary>
    /// <param name="_loadedSize">loaded assetBundle size. whatever it isLoading or not.</param>
    /// <param name="_unzipSize">unzip assetBundle size. in assetBundle is processed.</param>
    /// <param name="_totalSize">total assetBundle size to be load and unzip.</param>
    /// <param name="_isLoading">signal of assetBundle loading.</param>
    public delegate void _assetBundleGroupProcessing(long _loadedSize, long _unzipSize, long _totalSize, bool _isLoading);
}
