// Stands in for the SDK's mediation ads: every load answers "no fill" on a later frame unless a test sets a fill.
using System;
using FenvaDex.Union;

namespace FenvaDex.Union
{
    public class LGBaseAdRequestParams
    {
        public class ExpectedImageSize
        {
            public int width, height;
            public ExpectedImageSize(int width, int height) { this.width = width; this.height = height; }
        }

        public string android_AdId, ios_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;
        public ExpectedImageSize expectedImageSize;
    }

    public class LGBannerAdRequestParams : LGBaseAdRequestParams
    {
        public int refreshTime;
        public bool allowShowCloseBtn;
    }

    public class LGSplashAdRequestParams : LGBaseAdRequestParams
    {
        public string androidDefaultAdId, iosDefaultAdId;
        public int timeOut;
    }

    public class LGFullScreenVideoAdRequestParams : LGBaseAdRequestParams { }

    public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
    {
        public string userID, rewardName, mediaExtra;
        public int rewardAmount;
    }

    public abstract class LGAbsBannerAd
    {
        public Action<int, string> OnLoadError;
        public Action OnBannerAdLoaded;
        public Action OnAdShow_Interaction, OnAdClicked_Interaction, OnAdOpened_Interaction;
        public Action<string, string> OnAdClosed_Interaction;

        public abstract void Dispose();
        public abstract void LoadBannerAd(LGBannerAdRequestParams bannerAdRequestParams);
        public abstract void ShowBannerAd(int x, int y);
        public abstract void RemoveBannerAd();
    }

    public abstract class LGAbsSplashAd
    {
        public Action<int, string> OnLoadError;
        public Action AndroidOnTimeout, OnSplashAdLoaded;
        public Action OnWillVisible_Interaction, OnDidClick_Interaction, OnDidClose_Interaction, Android_OnSkipClick_Interaction;

        public abstract void LoadSplashAd(LGSplashAdRequestParams splashAdRequestParams);
        public abstract void ShowSplashAd();
    }

    public abstract class LGAbsFullScreenVideoAd
    {
        public Action<int, string> OnLoadError;
        public Action OnFullScreenVideoAdLoaded, OnFullScreenVideoAdCached;
        public Action OnAdShow_Interaction, OnVideoAdClick_Interaction, OnAdClose_Interaction;
        public Action OnVideoError_Interaction, OnSkippedVideo_Interaction, OnVideoComplete_Interaction;

        public abstract void LoadFullScreenAd(LGFullScreenVideoAdRequestParams fullScreenVideoAdRequestParams);
        public abstract void ShowFullScreenAd();
        public abstract void Dispose();
    }

    public abstract class LGAbsRewardVideoAd
    {
        public Action<int, string> OnLoadError;
        public Action OnRewardAdLoaded, OnRewardAdCached;
        public Action OnAdShow_Interaction, OnAdClose_Interaction, OnVideoError_Interaction, OnAdClick_Interaction;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;
        public Action Android_OnSkippedVideo_Interaction, Android_OnVideoComplete_Interaction;

        public abstract void LoadRewardAd(LGRewardVideoAdRequestParams rewardVideoAdRequestParams);
        public abstract void ShowRewardAd();
        public abstract void Dispose();
    }
}

namespace LGSDKAd
{
    public static class MediationAdService
    {
        /// <summary>Set only by a test's own call: loads then fill, and a shown reward video rewards.</summary>
        internal static bool Fill;
        internal const int NoFillCode = -1;

        public static LGAbsBannerAd CreateBannerAd() { return new BannerAd(); }
        public static LGAbsSplashAd CreateSplashAd() { return new SplashAd(); }
        public static LGAbsFullScreenVideoAd CreateFullScreenVideoAd() { return new FullScreenVideoAd(); }
        public static LGAbsRewardVideoAd CreateRewardVideoAd() { return new RewardVideoAd(); }

        /// <summary>One ad's state: a load answers on a later frame; a show plays only a filled, unused load.</summary>
        private class Slot
        {
            private bool filled, disposed;

            public void Load(Action<int, string> onError, Action onLoaded)
            {
                UnityDispatcher.PostTask(() =>
                {
                    if (disposed) return;
                    filled = Fill;
                    if (filled) onLoaded?.Invoke();
                    else onError?.Invoke(NoFillCode, "no fill");
                });
            }

            public void Show(Action play)
            {
                if (!filled) return;
                filled = false;
                UnityDispatcher.PostTask(() => { if (!disposed) play(); });
            }

            public void Dispose() { disposed = true; }
        }

        private class BannerAd : LGAbsBannerAd
        {
            private readonly Slot slot = new Slot();
            public override void LoadBannerAd(LGBannerAdRequestParams p) { slot.Load(OnLoadError, () => OnBannerAdLoaded?.Invoke()); }
            public override void ShowBannerAd(int x, int y) { slot.Show(() => OnAdShow_Interaction?.Invoke()); }
            public override void RemoveBannerAd() { slot.Dispose(); }
            public override void Dispose() { slot.Dispose(); }
        }

        private class SplashAd : LGAbsSplashAd
        {
            private readonly Slot slot = new Slot();
            public override void LoadSplashAd(LGSplashAdRequestParams p) { slot.Load(OnLoadError, () => OnSplashAdLoaded?.Invoke()); }
            public override void ShowSplashAd()
            {
                slot.Show(() => { OnWillVisible_Interaction?.Invoke(); OnDidClose_Interaction?.Invoke(); });
            }
        }

        private class FullScreenVideoAd : LGAbsFullScreenVideoAd
        {
            private readonly Slot slot = new Slot();
            public override void LoadFullScreenAd(LGFullScreenVideoAdRequestParams p)
            {
                slot.Load(OnLoadError, () => { OnFullScreenVideoAdLoaded?.Invoke(); OnFullScreenVideoAdCached?.Invoke(); });
            }
            public override void ShowFullScreenAd()
            {
                slot.Show(() => { OnAdShow_Interaction?.Invoke(); OnVideoComplete_Interaction?.Invoke(); OnAdClose_Interaction?.Invoke(); });
            }
            public override void Dispose() { slot.Dispose(); }
        }

        private class RewardVideoAd : LGAbsRewardVideoAd
        {
            private readonly Slot slot = new Slot();
            private LGRewardVideoAdRequestParams request;
            public override void LoadRewardAd(LGRewardVideoAdRequestParams p)
            {
                request = p;
                slot.Load(OnLoadError, () => { OnRewardAdLoaded?.Invoke(); OnRewardAdCached?.Invoke(); });
            }
            public override void ShowRewardAd()
            {
                slot.Show(() =>
                {
                    OnAdShow_Interaction?.Invoke();
                    Android_OnVideoComplete_Interaction?.Invoke();
                    OnRewardAdVerify_Interaction?.Invoke(true, request.rewardAmount, request.rewardName);
                    OnAdClose_Interaction?.Invoke();
                });
            }
            public override void Dispose() { slot.Dispose(); }
        }
    }
}
