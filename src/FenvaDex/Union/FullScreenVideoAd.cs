/*
 * Loads and shows one mediation full-screen video ad at a time. FunctionDispatch maps four load
 * IDs to LoadMediationFullScreenVideoAd calls that differ in orientation value, per-platform ad
 * IDs and express flag, and maps both show IDs to the same ShowFullScreenAd call. A load creates
 * the ad object, attaches the load callbacks and marks isLoadingAd. The loaded callback adds the
 * interaction handlers, and an error or a close disposes the object so another load can begin.
 */
using LGSDK.Mediation.DevKit;
using LGSDKAd;
using UnityEngine;

namespace FenvaDex.Union {
    public class FullScreenVideoAd : Singeton<FullScreenVideoAd>, IFunctionDispatcher {
        /// <summary>
        /// Second prefix, written after the shared mediation tag in this class's log lines.
        /// </summary>
        private const string TAG = "-FullScreenVideoAd-";
        /// <summary>
        /// Null when no ad is held; while it is non-null, further load requests are turned away.
        /// </summary>
        private LGAbsFullScreenVideoAd _lgAbsFullScreenVideoAd = null;

        /// <summary>
        /// True between sending a load request and receiving its loaded, cached or error callback.
        /// </summary>
        private bool isLoadingAd = false;

        public void FunctionDispatch(string itemNameId) {
            switch (itemNameId) {
                // The "_h" loads pass orientation 2 and the "_v" loads pass 1; the express
                // variants also set isExpressAd.
                case "load_full_screen_ad_h":
                    LoadMediationFullScreenVideoAd(2, "945681356", "945681444");
                    break;
                case "load_full_screen_ad_v":
                    LoadMediationFullScreenVideoAd(1, "945681359", "945681445");
                    break;
                case "load_express_full_screen_ad_h":
                    LoadMediationFullScreenVideoAd(2, "945195325", "945681448", true);
                    break;
                case "load_express_full_screen_ad_v":
                    LoadMediationFullScreenVideoAd(1, "945681248", "945681449", true);
                    break;
                case "show_full_screen_ad":
                case "show_express_full_screen_ad":
                {
                    // Both show IDs reach this block, so express and non-express ads are shown the
                    // same way.
                    if (isLoadingAd) {
                        Debug.Log("广告正在加载中...");
                        return;
                    }
                    
                    if (_lgAbsFullScreenVideoAd == null) {
                        Log.E("请先加载广告");
                        Debug.Log("请先加载广告");
                        return;
                    }

                    _lgAbsFullScreenVideoAd.ShowFullScreenAd();
                }
                    break;
            }
        }

        private void LoadMediationFullScreenVideoAd(int orientation, string androidAdId, string iosAdId, bool isExpressAd = false) {
            // Logged before the guards, so a rejected request still appears in the log.
            Log.D("LoadMediationFullScreenVideoAd---iOSAdId:" + iosAdId);
            if (isLoadingAd) {
                Debug.Log("广告正在加载中...");
                return;
            }

            if (_lgAbsFullScreenVideoAd != null) {
                Log.E("广告已经加载");
                Debug.Log("广告已经加载");
                return;
            }

            _lgAbsFullScreenVideoAd = LGSDKAd.MediationAdService.CreateFullScreenVideoAd();

            // On failure the flag is cleared and the object disposed, so the same load ID can be
            // tried again at once.
            _lgAbsFullScreenVideoAd.OnLoadError = (code, message) =>
            {
                isLoadingAd = false;
                string printLog = "OnLoadError-- code : " + code + "--message : " + message;
                PrintD(printLog);
                Debug.Log(printLog);
                ReleaseAdObject();
            };

            _lgAbsFullScreenVideoAd.OnFullScreenVideoAdLoaded = () =>
            {
                isLoadingAd = false;
                PrintD("AdLoaded");
                Debug.Log("AdLoaded");
                RegisterFullScreenVideoAdInteractionListener();
            };
            // Cached clears the flag too but attaches no interaction handlers; only the loaded
            // callback does that.
            _lgAbsFullScreenVideoAd.OnFullScreenVideoAdCached = () =>
            {
                isLoadingAd = false;
                PrintD("AdCached");
                Debug.Log("AdCached");
            };

            LGFullScreenVideoAdRequestParams fullRequestParams = new LGFullScreenVideoAdRequestParams();
            fullRequestParams.android_AdId = androidAdId;
            fullRequestParams.ios_AdId = iosAdId;
            fullRequestParams.videoPlayOrientation = orientation;
            fullRequestParams.isExpressAd = isExpressAd;
            Log.D("_lgAbsFullScreenVideoAd.LoadFullScreenAd---iOSAd" + iosAdId);
            _lgAbsFullScreenVideoAd.LoadFullScreenAd(fullRequestParams);
            // Set only after the request has been handed to the SDK.
            isLoadingAd = true;
        }

        private void RegisterFullScreenVideoAdInteractionListener() {
            // Returns with a log line if the ad object has already been released.
            if (_lgAbsFullScreenVideoAd == null) {
                string printLog = "RegisterFullScreenVideoAdInteractionListener Error : _lgAbsFullScreenVideoAd is null";
                PrintD(printLog);
                Debug.Log(printLog);
                return;
            }
            _lgAbsFullScreenVideoAd.OnAdShow_Interaction = OnFullVideoAdShow;
            _lgAbsFullScreenVideoAd.OnVideoAdClick_Interaction = OnFullVideoAdClick;
            _lgAbsFullScreenVideoAd.OnAdClose_Interaction = OnFullVideoAdClosed;
            _lgAbsFullScreenVideoAd.OnVideoError_Interaction = OnVideoError;
            _lgAbsFullScreenVideoAd.OnSkippedVideo_Interaction = OnSkippedVideo;
            _lgAbsFullScreenVideoAd.OnVideoComplete_Interaction = OnVideoComplete;
        }

        private void OnFullVideoAdShow() {
            PrintD("AdShow");
            Debug.Log("AdShow");
        }

        private void OnFullVideoAdClick() {
            PrintD("AdClick");
            Debug.Log("AdClick");
        }

        /// <summary>
        /// Closing disposes the ad, so a new load is needed before the next show.
        /// </summary>
        private void OnFullVideoAdClosed() {
            PrintD("AdClosed");
            Debug.Log("AdClosed");
            ReleaseAdObject();
        }

        private void OnVideoError() {
            PrintD("onVideoError");
            Debug.Log("onVideoError");
        }

        private void OnVideoComplete() {
            PrintD("onVideoComplete");
            Debug.Log("onVideoComplete");
        }

        private void OnSkippedVideo() {
            PrintD("onSkippedVideo");
            Debug.Log("onSkippedVideo");
        }

        /// <summary>
        /// Disposes and clears the ad only when one is held; with nothing loaded it does nothing.
        /// </summary>
        public void ReleaseAdObject() {
            if (_lgAbsFullScreenVideoAd != null) {
                _lgAbsFullScreenVideoAd.Dispose();
                _lgAbsFullScreenVideoAd = null;
            }
        }

        private void PrintD(string msg) {
            Log.D(AdFunctionScript.LG_MediationAdTAG + TAG + msg);
        }

        private void PrintE(string msg) {
            Log.E(AdFunctionScript.LG_MediationAdTAG + TAG + msg);
        }
    }
}
