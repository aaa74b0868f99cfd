/*
 * Wraps a Java mediation banner ad for Unity code. LoadBannerAd posts a load request to the
 * activity's UI thread together with a load-callback proxy. When Java reports a loaded ad, the
 * proxy stores the Java object in androidBannerAd, and ShowBannerAd and RemoveBannerAd do nothing
 * without it. Each Java callback forwards its event to this object's C# delegates through
 * UnityDispatcher.PostTask rather than calling them directly. Dispose cuts both proxies off from
 * this wrapper and destroys the Java ad.
 */
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGAndroidBannerAd : LGAbsBannerAd
    {
        private static string TAG_BANNER = "LG_AD_Banner";

        /// <summary>
        /// Load-callback proxy, created again on each LoadBannerAd run.
        /// </summary>
        private LGAndroidBannerAd.BannerAdLoadCallback adLoadListener;

        /// <summary>
        /// Java banner ad set by onBannerAdLoad; null until a load succeeds and again after
        /// Dispose.
        /// </summary>
        private AndroidJavaObject androidBannerAd;

        /// <summary>
        /// Interaction proxy, created again on each ShowBannerAd run.
        /// </summary>
        private LGAndroidBannerAd.BannerAdInteractionCallback adInteractionListener;

        /// <summary>
        /// Disposing a proxy clears its back-reference, so later Java callbacks through it no
        /// longer reach this object; the Java ad is then destroyed and released.
        /// </summary>
        public override void Dispose()
        {
            if (adLoadListener != null)
            {
                adLoadListener.Dispose();
                adLoadListener = null;
            }

            if (adInteractionListener != null)
            {
                adInteractionListener.Dispose();
                adInteractionListener = null;
            }

            if (androidBannerAd != null)
            {
                androidBannerAd.Call("destroy");
                androidBannerAd = null;
            }
        }

        public override void LoadBannerAd(LGBannerAdRequestParams bannerAdRequestParams)
        {
            // The proxy creation and the Java call both happen inside the runnable, so they run on
            // the UI thread after this method returns; exceptions are logged, not rethrown.
            AndroidJavaRunnable runnable = () => {
                try {
                    adLoadListener = new BannerAdLoadCallback(this);
                    LGAndroidAdObjectFactory.GetMediationAdService().Call("loadBannerAd"
                            , LGAndroidCoreObjectFactory.GetActivity()
                            , CSharpParamsToAndroidJavaObjectHelper.MediaionBannerAdDTO(bannerAdRequestParams)
                            , adLoadListener);
                } catch (Exception exception) {
                    Log.E(TAG_BANNER + "_LoadBannerAd exception " + exception);
                }
            };
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void ShowBannerAd(int x, int y)
        {
            // This check runs on the calling thread before anything is posted, so showing before a
            // successful load only logs an error.
            if (androidBannerAd == null) {
                Log.E(TAG_BANNER + "ShowBannerAd -- androidBannerAd is null... ");
                return;
            }
            AndroidJavaRunnable runnable = () => {
                try {
                    // The interaction proxy is attached before show, so events raised while
                    // showing reach this wrapper.
                    adInteractionListener = new BannerAdInteractionCallback(this);
                    androidBannerAd.Call("setInteractionCallback"
                        , adInteractionListener);
                    // The activity and the x, y coordinates are passed to Java show unchanged.
                    androidBannerAd.Call("show"
                        , LGAndroidCoreObjectFactory.GetActivity()
                        , x, y);
                } catch (Exception exception) {
                    Log.E(TAG_BANNER + "_ShowBannerAd exception " + exception);
                }
            };
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void RemoveBannerAd()
        {
            // Same guard as ShowBannerAd: without a loaded Java ad there is nothing to remove.
            if (androidBannerAd == null) {
                Log.E(TAG_BANNER + "RemoveBannerAd -- androidBannerAd is null... ");
                return;
            }
            AndroidJavaRunnable runnable = () => {
                try {
                    androidBannerAd.Call("remove");
                } catch (Exception exception) {
                    Log.E(TAG_BANNER + "_RemoveBannerAd exception " + exception);
                }
            };
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// Implements the Java banner InteractionCallback interface by method name; each handler
        /// needs both the back-reference and the matching delegate before it posts.
        /// </summary>
        private class BannerAdInteractionCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidBannerAd lgAndroidBannerAd;
            public BannerAdInteractionCallback(LGAndroidBannerAd lgAndroidBannerAd) : base("com.ss.union.game.sdk.ad.ad_mediation.type.LGMediationAdBannerAd$InteractionCallback")
            {
                this.lgAndroidBannerAd = lgAndroidBannerAd;
            }

            public void onAdOpened() {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdOpened_Interaction != null) {
                    UnityDispatcher.PostTask(() => {lgAndroidBannerAd.OnAdOpened_Interaction();});
                }
            }

            public void onAdClosed() {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdClosed_Interaction != null) {
                    // The close delegate takes two strings, and this callback has no values for
                    // them, so both are empty.
                    UnityDispatcher.PostTask(() => {lgAndroidBannerAd.OnAdClosed_Interaction(String.Empty, String.Empty);});
                }
            }

            public void onAdClicked() {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdClicked_Interaction != null) {
                    UnityDispatcher.PostTask(() => {lgAndroidBannerAd.OnAdClicked_Interaction();});
                }
            }

            public void onAdShow() {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdShow_Interaction != null) {
                    UnityDispatcher.PostTask(() => {lgAndroidBannerAd.OnAdShow_Interaction();});
                }
            }

            /// <summary>
            /// Leaving the application raises no C# event.
            /// </summary>
            public void onAdLeftApplication() { }

            public void Dispose()
            {
                lgAndroidBannerAd = null;
            }
        }

        /// <summary>
        /// Implements the Java MediationBannerAdListener; it is the only place androidBannerAd gets
        /// assigned.
        /// </summary>
        private class BannerAdLoadCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidBannerAd lgAndroidBannerAd;
            public BannerAdLoadCallback(LGAndroidBannerAd lgAndroidBannerAd) : base("com.ss.union.game.sdk.ad.ad_mediation.LGMediationAdService$MediationBannerAdListener")
            {
                this.lgAndroidBannerAd = lgAndroidBannerAd;
            }

            public void onError(int code, string message) {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnLoadError != null) {
                    // The error code and message go to OnLoadError unchanged.
                    UnityDispatcher.PostTask(() => {lgAndroidBannerAd.OnLoadError(code, message);});
                }
            }

            public void onBannerAdLoad(AndroidJavaObject ad) {
                if (lgAndroidBannerAd != null) {
                    // The ad is stored even when no OnBannerAdLoaded handler is set, and before
                    // the event is posted, so a handler that calls ShowBannerAd finds it.
                    lgAndroidBannerAd.androidBannerAd = ad;
                    if (lgAndroidBannerAd.OnBannerAdLoaded != null) {
                        UnityDispatcher.PostTask(() => {lgAndroidBannerAd.OnBannerAdLoaded();});
                    }
                }
            }

            public void Dispose()
            {
                lgAndroidBannerAd = null;
            }
        }
    }
}
