/*
 * Callback type receiving a success flag and the downloaded asset bundle object.
 */
namespace GarvaFen {
    public delegate void _assetDownloadedDelegate(bool _isSuc, ALAssetBundleObj _assetObj);
}
