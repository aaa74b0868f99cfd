namespace GarvaFen {
    /// <summary>
    /// return failed count.
    ///           0-all is suc.
    ///          -1-all is failed.
    /// </summary>
    public delegate void _assetBundleGroupDoneFunc(int _failCount);
}
