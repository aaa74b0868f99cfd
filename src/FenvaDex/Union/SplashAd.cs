/*
 * Loads and shows one mediation splash ad at a time. "load_splash_ad" sends a request with fixed
 * primary and default ad IDs for each platform, an expected 1080 by 1920 image and a timeout of
 * 3000. "show_splash_ad" shows the ad once loading has finished. A load error, the Android
 * timeout, a click, a close or a skip each drop the held ad, so another one can be loaded.
 */
using LGSDK.Mediation.DevKit;
using LGSDKAd;
using UnityEngine;

namespace FenvaDex.Union {
    public class SplashAd : Singeton<SplashAd>, IFunctionDispatcher {
        /// <summary>
        /// Null when no splash ad is held; a non-null value makes further loads return early.
        /// </summary>
        private LGAbsSplashAd _mediationSplashAd = null;

        /// <summary>
        /// True from sending a request until its loaded, error or timeout callback runs.
        /// </summary>
        private bool isLoadingAd = false;

        public void FunctionDispatch(string itemNameId) {
            switch (itemNameId) {
                case "load_splash_ad":
                    LoadMediationSplashAd(2, "887413458", "887413461", "887448241", "887448240");
                    break;
                case "show_splash_ad":
                {
                    // Showing is refused while a load is in progress and when no ad object is
                    // held.
                    if (isLoadingAd) {
                        Debug.Log("广告正在加载中...");
                        return;
                    }

                    if (_mediationSplashAd == null) {
                        PrintD("请先加载广告");
                        Debug.Log("请先加载广告");
                        return;
                    }

                    _mediationSplashAd.ShowSplashAd();
                    break;
                }
            }
        }

        private void LoadMediationSplashAd(int orientation, string androidAdId, string iosAdId, string androidDefaultAdId, string iosDefaultAdId, bool isExpressAd = false) {
            if (isLoadingAd) {
                Debug.Log("广告正在加载中...");
                return;
            }

            if (_mediationSplashAd != null) {
                PrintD("广告已经加载");
                Debug.Log("广告已经加载");
                return;
            }

            _mediationSplashAd = LGSDKAd.MediationAdService.CreateSplashAd();

            _mediationSplashAd.OnLoadError = (code, message) =>
            {
                isLoadingAd = false;
                string printLog = "OnSplashError-- code : " + code + "--message : " + message;
                PrintD(printLog);
                Debug.Log(printLog);
                ReleaseAdObject();
            };

            // The Android timeout is handled like a load error: the flag is cleared and the ad
            // dropped.
            _mediationSplashAd.AndroidOnTimeout = () =>
            {
                isLoadingAd = false;
                string printLog = "OnSplashTimeout";
                PrintD(printLog);
                Debug.Log(printLog);
                ReleaseAdObject();
            };

            _mediationSplashAd.OnSplashAdLoaded = () =>
            {
                isLoadingAd = false;
                PrintD("OnSplashAdLoad");
                Debug.Log("OnSplashAdLoad");
                // Interaction handlers are attached only once the ad has loaded.
                RegisterSplashAdInteractionListener();
            };

            LGSplashAdRequestParams splashRequestParams = new LGSplashAdRequestParams();
            splashRequestParams.expectedImageSize = new LGBaseAdRequestParams.ExpectedImageSize(1080, 1920);
            splashRequestParams.android_AdId = androidAdId;
            splashRequestParams.ios_AdId = iosAdId;
            splashRequestParams.androidDefaultAdId = androidDefaultAdId;
            splashRequestParams.iosDefaultAdId = iosDefaultAdId;
            // The timeout and the expected image size are the same for every splash request.
            splashRequestParams.timeOut = 3000;
            splashRequestParams.videoPlayOrientation = orientation;
            splashRequestParams.isExpressAd = isExpressAd;
            _mediationSplashAd.LoadSplashAd(splashRequestParams);
            isLoadingAd = true;
        }

        private void RegisterSplashAdInteractionListener() {
            // Four events are wired: visible, click, close and the Android skip; the last three
            // each drop the ad.
            _mediationSplashAd.OnWillVisible_Interaction = onWillVisible;
            _mediationSplashAd.OnDidClick_Interaction = onDidClick;
            _mediationSplashAd.OnDidClose_Interaction = onDidClose;
            _mediationSplashAd.Android_OnSkipClick_Interaction = onAndroidSkipClick;
        }

        private void onWillVisible() {
            PrintD("onWillVisible");
            Debug.Log("onWillVisible");
        }

        private void onDidClick() {
            PrintD("onDidClick");
            Debug.Log("onDidClick");
            ReleaseAdObject();
        }

        private void onDidClose() {
            PrintD("onDidClose");
            Debug.Log("onDidClose");
            ReleaseAdObject();
        }

        private void onWillPresentFullScreenModal() {
            PrintD("onWillPresentFullScreenModal");
            Debug.Log("onWillPresentFullScreenModal");
            ReleaseAdObject();
        }

        private void onWillDismissFullScreenModal() {
            PrintD("onWillDismissFullScreenModal");
            Debug.Log("onWillDismissFullScreenModal");
            ReleaseAdObject();
        }

        private void onCountdownToZero() {
            PrintD("onCountdownToZero");
            Debug.Log("onCountdownToZero");
            ReleaseAdObject();
        }

        private void onExpressViewDidPlayFinish() {
            PrintD("onExpressViewDidPlayFinish");
            Debug.Log("onExpressViewDidPlayFinish");
            ReleaseAdObject();
        }

        private void onAndroidSkipClick() {
            PrintD("onAndroidSkipClick");
            Debug.Log("onAndroidSkipClick");
            ReleaseAdObject();
        }

        /// <summary>
        /// Only drops the reference; this method calls nothing on the SDK object.
        /// </summary>
        public void ReleaseAdObject() {
            _mediationSplashAd = null;
        }
        
        private void PrintD(string msg) {
            Log.D(AdFunctionScript.LG_MediationAdTAG + msg);
        }

        private void PrintE(string msg) {
            Log.E(AdFunctionScript.LG_MediationAdTAG + msg);
        }
    }
}
