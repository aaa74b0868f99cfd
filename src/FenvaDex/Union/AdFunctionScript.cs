/*
 * Fans each menu item ID out to the full-screen video, banner and splash ad singletons, in that
 * order; each handler ignores IDs it does not know.
 */
namespace FenvaDex.Union {
    public class AdFunctionScript : Singeton<AdFunctionScript>, IFunctionDispatcher {
        public const string LG_MediationAdTAG = "LG_Mediation_Ad : ";

        public void FunctionDispatch(string itemNameId) {
            Singeton<FullScreenVideoAd>.Instance.FunctionDispatch(itemNameId);
            Singeton<BannerAd>.Instance.FunctionDispatch(itemNameId);
            Singeton<SplashAd>.Instance.FunctionDispatch(itemNameId);
        }
    }
}
