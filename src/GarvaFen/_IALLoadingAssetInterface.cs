/*
 * Read-only view of an asset load: its path, progress and two success flags.
 */
namespace GarvaFen {
    public interface _IALLoadingAssetInterface {
        string assetPath { get; }
        float progress { get; }
        bool isSucDone { get; }
        bool isSuc { get; }
    }
}
