// Stands in for the SDK core: init, push, deep link, real-name and anti-addiction services, SDK version.
using System;
using System.Collections.Generic;
using FenvaDex.Union;
using LGSDKCore;
using LGSDKPush;

namespace FenvaDex.Union
{
    public class LGInitSuccessInfo
    {
        public string DeviceID;
        public string InstallID;
        public string SsID;
        public string UserUniqueID;
    }

    public abstract class LGAbsCoreInit
    {
        public abstract void Init(Action<LGInitSuccessInfo> successCallBack, Action<int, string> failCallBack);
    }

    public abstract class LGAbsDeviceInfo
    {
        public abstract void QueryDevicePrivacyInfo(Action<Dictionary<string, object>> onSuccess, Action<int, string> onFail);
        public abstract void CloseDeviceInfo(Action<string> onSuccess, Action<int, string> onFail);
    }

    public abstract class LGAbsAdTools
    {
        public abstract void BlockPersonalizedAds(bool block);
        public abstract void iOS_RequireIDFA(Action<bool, string> requireCallback);
        public abstract void Dispose();
    }
}

namespace LGSDKPush
{
    public class NotifyClickCallbackEntity
    {
        public string from, title, text, imgUrl, openUrl, msgId;
    }

    public class PushArriveCallbackEntity
    {
        public string from, title, text, imgUrl, openUrl, msgId;
    }
}

namespace LGSDKCore
{
    public class LGAntiAddictionResult
    {
        public bool AutoPopup;
        public long CanPlayTime;
    }

    public abstract class LGAbsRealName
    {
        public static Action<int, string> GlobalRealNameFailCallback;
        public static Action<bool> GlobalRealNameSuccessCallback;
        /// <summary>Never called here: there is no anti-addiction server.</summary>
        public static Action<LGAntiAddictionResult> GlobalAntiAddictionCallback;
    }
}

namespace LGSDKDevKit
{
    public static class LGSDKDevKitGlobal
    {
        public const string CurrentSdkVersion = "0.0.0-standin";
    }
}

namespace LGSDK.Mediation.DevKit
{
    public static class NewOpenSDKCore
    {
        internal const int NotAvailable = -1;

        /// <summary>Succeeds on a later frame with stand-in ids.</summary>
        public static void Init(Action<LGInitSuccessInfo> successCallBack, Action<int, string> failCallBack)
        {
            UnityDispatcher.PostTask(() => successCallBack?.Invoke(new LGInitSuccessInfo
            {
                DeviceID = "standin-device", InstallID = "standin-install", SsID = "standin-ss", UserUniqueID = "standin-user"
            }));
        }

        /// <summary>No push message or deep link arrives here, so the callbacks are never called.</summary>
        public static class PushService
        {
            public static void Android_InitPushCallback(Action<NotifyClickCallbackEntity> click, Action<PushArriveCallbackEntity> arrive) { }
            public static void Android_StartLaunchActivity() { }
        }

        public static class DevKitBaseService
        {
            public static void Android_RegisterDeepLinkInnerCallBack(Action<string> callback) { }
        }

        /// <summary>The real-name check always fails, on a later frame.</summary>
        public static class RealNameService
        {
            public static void RealNameAuth()
            {
                UnityDispatcher.PostTask(() => LGAbsRealName.GlobalRealNameFailCallback?.Invoke(NotAvailable, "real-name verification is not available"));
            }

            public static void CheckDeviceRealName(Action<bool, bool> onSuccess, Action<int, string> onFail)
            {
                UnityDispatcher.PostTask(() => onFail?.Invoke(NotAvailable, "real-name verification is not available"));
            }
        }
    }
}
