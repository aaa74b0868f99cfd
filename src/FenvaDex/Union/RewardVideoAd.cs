/*
 * Loads and shows one mediation reward video ad at a time and passes reward and skip outcomes to
 * callbacks supplied by the caller. The public LoadRewardVideoAd maps a name to an orientation, ad
 * IDs and an express flag. ShowRewardVideoAd stores the caller's callbacks and starts playback.
 * After a load, the interaction handlers call _onReward on a verified reward and _onSkipped on a
 * video error, and a close or a skip asks Global.adManager to load again.
 */
using System;
using LGSDK.Mediation.DevKit;
using LGSDKAd;
using UnityEngine;

namespace FenvaDex.Union {
    public class RewardVideoAd : Singeton<RewardVideoAd> {
        private const string TAG = "-RewardVideoAd-";
        
        private LGAbsRewardVideoAd _lgAbsRewardVideoAd = null;

        private bool isLoadingAd = false;
        /// <summary>
        /// Each is kept from one ShowRewardVideoAd call until the next one replaces it; neither is
        /// cleared after playback.
        /// </summary>
        public Action _onReward;
        public Action _onSkipped;

        public void LoadRewardVideoAd(string itemNameId) {
            // Names not listed only log an error; no ad object is created for them.
            switch (itemNameId) {
                case "load_reward_ad_h":
                    LoadRewardVideoAd(2, "945681375", "945681446");
                    break;
                case "load_reward_ad_v":
                    LoadRewardVideoAd(1, "947200029", "945681447");
                    break;
                case "load_express_reward_ad_h":
                    LoadRewardVideoAd(2, "945195327", "945681450", true);
                    break;
                case "load_express_reward_ad_v":
                    LoadRewardVideoAd(1, "945681276", "945681451", true); 
                    break;
                default:
                    Debug.LogError("加载广告类型未找到");
                    break;
            }
            
        }

        /// <summary>
        /// When a load is in progress or nothing is loaded, neither callback is stored or invoked,
        /// so the caller gets no outcome.
        /// </summary>
        public void ShowRewardVideoAd(Action onReward, Action onSkipped) {
            if (isLoadingAd) {
                Debug.Log("广告正在加载中...");
                return;
            }
                    
            if (_lgAbsRewardVideoAd == null) {
                // With no ad held, a load is requested through the global ad manager before
                // returning.
                Global.adManager.LoadRewardVideo();
                Log.E("请先加载广告");
                Debug.Log("请先加载广告");
                return;
            }
            // The callbacks are stored before ShowRewardAd, so handlers that fire during playback
            // see this call's callbacks.
            _onReward = onReward;
            _onSkipped = onSkipped;
            _lgAbsRewardVideoAd.ShowRewardAd();
        }
        
        private void LoadRewardVideoAd(int orientation, string androidAdID, string iosAdId, bool isExpressAd = false) {
            if (isLoadingAd) {
                Debug.Log("广告正在加载中...");
                return;
            }

            if (_lgAbsRewardVideoAd != null) {
                Log.E("广告已经加载");
                Debug.Log("广告已经加载");
                return;
            }
            
            _lgAbsRewardVideoAd = LGSDKAd.MediationAdService.CreateRewardVideoAd();

            // An error clears the flag and disposes the object, leaving the class ready for
            // another load.
            _lgAbsRewardVideoAd.OnLoadError = (code, message) => {
                isLoadingAd = false;
                string printLog = "OnRewardVideoAdError-- code : " + code + "--message : " + message;
                PrintD(printLog);
                Debug.Log(printLog);
                ReleaseAdObject();
            };

            _lgAbsRewardVideoAd.OnRewardAdLoaded = () => {
                isLoadingAd = false;
                PrintD("OnRewardVideoAdLoad");
                Debug.Log("OnRewardVideoAdLoad");
                RegisterRewardVideoAdInteractionListener();
            };
            // Cached clears the loading flag but attaches no handlers; only the loaded callback
            // does that.
            _lgAbsRewardVideoAd.OnRewardAdCached = () => {
                isLoadingAd = false;
                PrintD("OnRewardVideoAdCached");
                Debug.Log("OnRewardVideoAdCached");
            };

            LGRewardVideoAdRequestParams rewardRequestParams = new LGRewardVideoAdRequestParams();
            rewardRequestParams.android_AdId = androidAdID;
            rewardRequestParams.ios_AdId = iosAdId;
            rewardRequestParams.videoPlayOrientation = orientation;
            rewardRequestParams.isExpressAd = isExpressAd;
            // Every request carries the same fixed user ID, reward name, amount of 5 and extra
            // data.
            rewardRequestParams.userID = "user123";
            rewardRequestParams.rewardName = "金币";
            rewardRequestParams.rewardAmount = 5;
            rewardRequestParams.mediaExtra = "media_extra";
            _lgAbsRewardVideoAd.LoadRewardAd(rewardRequestParams);
            isLoadingAd = true;
        }

        private void RegisterRewardVideoAdInteractionListener() {
            if (_lgAbsRewardVideoAd == null) {
                string printLog = "RegisterRewardVideoAdInteractionListener Error : _lgAbsRewardVideoAd is null";
                PrintD(printLog);
                Debug.Log(printLog);
                return;
            }
            _lgAbsRewardVideoAd.OnAdShow_Interaction = OnRewardedAdShow;
            _lgAbsRewardVideoAd.OnAdClose_Interaction = OnRewardedAdClosed;
            _lgAbsRewardVideoAd.OnVideoError_Interaction = OnVideoError;
            _lgAbsRewardVideoAd.OnRewardAdVerify_Interaction = OnRewardVerify;
            _lgAbsRewardVideoAd.OnAdClick_Interaction = OnRewardClick;
            _lgAbsRewardVideoAd.Android_OnSkippedVideo_Interaction = Android_OnSkippedVideo;
            _lgAbsRewardVideoAd.Android_OnVideoComplete_Interaction = Android_OnVideoComplete;
        }

        private void OnRewardedAdShow() {
            Debug.Log("onRewardedAdShow");
        }

        private void OnRewardClick() {
            Debug.Log("onRewardClick");
        }

        /// <summary>
        /// Closing first requests a new load and then disposes the ad that was shown.
        /// </summary>
        private void OnRewardedAdClosed() {
            Debug.Log("onRewardedAdClosed");
            Global.adManager.LoadRewardVideo();
            ReleaseAdObject();
        }

        private void OnVideoError() {
            Debug.Log("onVideoError");
            // A playback error is reported to the caller as a skip.
            _onSkipped?.Invoke();
        }

        private void OnRewardVerify(bool rewardVerify, float rewardAmount, string rewardName) {
            // The reward fires only for a view the SDK verified; the amount is not checked.
            if (rewardVerify) {
                _onReward?.Invoke();
            }
        }

        private void Android_OnVideoComplete() {
            Debug.Log("onVideoComplete");
        }

        private void Android_OnSkippedVideo() {
            // A skip requests a new load but does not call _onSkipped; only a video error does.
            Global.adManager.LoadRewardVideo();
            Debug.Log("onSkippedVideo");
        }

        /// <summary>
        /// Disposes and clears the ad only when one is held.
        /// </summary>
        public void ReleaseAdObject() {
            if (_lgAbsRewardVideoAd != null) {
                _lgAbsRewardVideoAd.Dispose();
                _lgAbsRewardVideoAd = null;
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
