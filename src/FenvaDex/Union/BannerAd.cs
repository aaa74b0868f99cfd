/*
 * Loads and shows one mediation banner ad at a time. FunctionDispatch turns "load_banner_ad" into
 * a load request and "show_banner_ad" into a show call. A load creates the ad object, attaches the
 * load callbacks and sets isLoadingAd. The loaded callback then attaches the interaction handlers,
 * while an error or a close releases the object so the next load starts fresh. Showing is refused
 * while a load is pending or before any ad object exists.
 */
using LGSDK.Mediation.DevKit;
using LGSDKAd;
using UnityEngine;

namespace FenvaDex.Union {
    public class BannerAd : Singeton<BannerAd>, IFunctionDispatcher {
        /// <summary>
        /// Holds the ad from load until release; null means nothing is held, and a non-null value
        /// makes further loads return early.
        /// </summary>
        private LGAbsBannerAd _mediationBannerAd = null;

        /// <summary>
        /// True from the moment a request is sent until its loaded or error callback runs.
        /// </summary>
        private bool isLoadingAd = false;

        public void FunctionDispatch(string itemNameId) {
            switch (itemNameId) {
                case "load_banner_ad":
                {
                    int width = Screen.width;
                    // The height keeps a 320:50 ratio to the screen width: a 1080-pixel-wide
                    // screen gives 1080 * 50 / 320 = 168.75, truncated to 168.
                    int height = (int)(width * 50f / 320.0f);
                    LoadMediationBannerVideoAd(2, "945898482", "945898487", width, height, 30, true, false);
                    break;
                }
                case "show_banner_ad":
                {
                    if (isLoadingAd) {
                        Debug.Log("广告正在加载中...");
                        return;
                    }

                    if (_mediationBannerAd == null) {
                        PrintD("请先加载广告");
                        Debug.Log("请先加载广告");
                        return;
                    }

                    int x = 0;
                    // The banner's top edge sits one banner height below the top of the safe
                    // area.
                    int y = (int)(Screen.safeArea.yMax - Screen.width * 50 / 320.0f);
                    _mediationBannerAd.ShowBannerAd(x, y);
                    break;
                }
            }
        }

        private void LoadMediationBannerVideoAd(int orientation, string androidAdId, string iosAdId, int width, int height, int refreshTime, bool allowShowCloseBtn, bool isExpressAd = false) {
            if (isLoadingAd) {
                Debug.Log("广告正在加载中...");
                return;
            }

            if (_mediationBannerAd != null) {
                PrintD("广告已经加载");
                Debug.Log("广告已经加载");
                return;
            }

            // Assigned before the request is sent, so a second load call made in the meantime
            // stops at one of the two guards above.
            _mediationBannerAd = LGSDKAd.MediationAdService.CreateBannerAd();

            _mediationBannerAd.OnLoadError = (code, message) =>
            {
                isLoadingAd = false;
                string printLog = "OnBannerError-- code : " + code + "--message : " + message;
                PrintD(printLog);
                Debug.Log(printLog);
                ReleaseAdObject();
            };

            // Interaction handlers are attached only here, after a successful load.
            _mediationBannerAd.OnBannerAdLoaded = () =>
            {
                isLoadingAd = false;
                PrintD("OnBannerAdLoad");
                Debug.Log("OnBannerAdLoad");
                RegisterBannerAdInteractionListener();
            };

            LGBannerAdRequestParams bannerRequestParams = new LGBannerAdRequestParams();
            bannerRequestParams.expectedImageSize = new LGBaseAdRequestParams.ExpectedImageSize(width, height);
            bannerRequestParams.android_AdId = androidAdId;
            bannerRequestParams.ios_AdId = iosAdId;
            bannerRequestParams.videoPlayOrientation = orientation;
            bannerRequestParams.isExpressAd = isExpressAd;
            bannerRequestParams.refreshTime = refreshTime;
            bannerRequestParams.allowShowCloseBtn = allowShowCloseBtn;
            _mediationBannerAd.LoadBannerAd(bannerRequestParams);
            // Set after LoadBannerAd returns; the loaded and error callbacks clear it again.
            isLoadingAd = true;
        }

        private void RegisterBannerAdInteractionListener() {
            _mediationBannerAd.OnAdShow_Interaction = onDidBecomeVisible;
            _mediationBannerAd.OnAdClicked_Interaction = onDidClick;
            _mediationBannerAd.OnAdClosed_Interaction = onDidClosed;
            _mediationBannerAd.OnAdOpened_Interaction = onWillPresentAdDetail;
        }

        private void onDidBecomeVisible() {
            PrintD("onDidBecomeVisible");
            Debug.Log("onDidBecomeVisible");
        }

        private void onWillPresentAdDetail() {
            PrintD("onWillPresentFullScreenModal");
            Debug.Log("onWillPresentFullScreenModal");
        }

        private void onDidClick() {
            PrintD("onDidClick");
            Debug.Log("onDidClick");
        }

        private void onDidClosed(string ios_dislikeID, string ios_dislikeName) {
            PrintD("onDidClosed-" + ios_dislikeID + "-" + ios_dislikeName);
            Debug.Log("onDidClosed-" + ios_dislikeID + "-" + ios_dislikeName);
            ReleaseAdObject();
        }

        /// <summary>
        /// Removes the banner if one is held and always clears the reference, so the next load
        /// creates a new ad object.
        /// </summary>
        public void ReleaseAdObject() {
            if (_mediationBannerAd != null) {
                _mediationBannerAd.RemoveBannerAd();
            }
            _mediationBannerAd = null;
        }
        /// <summary>
        /// Debug log line prefixed with the shared mediation tag.
        /// </summary>
        private void PrintD(string msg) {
            Log.D(AdFunctionScript.LG_MediationAdTAG + msg);
        }

        private void PrintE(string msg) {
            Log.E(AdFunctionScript.LG_MediationAdTAG + msg);
        }
    }
}
