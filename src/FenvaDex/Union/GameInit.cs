/*
 * Sets up the SDK at startup from a MonoBehaviour that is kept alive across scene loads. Awake
 * first registers handlers for push taps and arrivals, deep-link messages, A/B config updates and
 * real-name results. Only then does it call NewOpenSDKCore.Init, whose success handler asks the
 * global ad manager, if one exists, to load a reward video.
 */
using LGSDKPush;
using LGSDKAppLog;
using LGSDK.Mediation.DevKit;
using LGSDKCore;
using LGSDKDevKit;
using LGSDKAd;
using UnityEngine;

namespace FenvaDex.Union {
    public class GameInit : MonoBehaviour {
        void Awake() {
            Log.D("CurrentSdkVersion : " + LGSDKDevKitGlobal.CurrentSdkVersion);
            // Keeps this object alive when scenes change.
            DontDestroyOnLoad(gameObject);
            // The first callback handles a tap on a notification and the second a push arriving;
            // both log the entity fields.
            NewOpenSDKCore.PushService.Android_InitPushCallback((NotifyClickCallbackEntity entity) =>
            {
                Log.D($"LG_Push-onNotificationClick : from = {entity.from}--title = {entity.title}--text = {entity.text}--imgUrl = {entity.imgUrl}--uri = {entity.openUrl} --msgId = {entity.msgId}");
                // 开启桥接后,需显式以下代码才能跳转,否则不跳转
                NewOpenSDKCore.PushService.Android_StartLaunchActivity();
            }, (PushArriveCallbackEntity entity) =>
            {
                Log.D($"LG_Push-PushMessageArriveCallback : from = {entity.from}--title = {entity.title}--text = {entity.text}--imgUrl = {entity.imgUrl}--openUrl = {entity.openUrl}--msgId = {entity.msgId}");
            });
            NewOpenSDKCore.DevKitBaseService.Android_RegisterDeepLinkInnerCallBack(delegate(string message)
            {
                var printLog = "收到H5消息" + message;
                Log.D(printLog);
                Debug.Log(printLog);
            });
            Singeton<LGAppLogService>.Instance.Android_registerAbConfigGetListener(delegate(bool changed, string abConfig)
            {
                Log.D("abConfig --- " + abConfig);
                Log.D($"AndroidAbTestFinishCallBack--- changed : {changed} \n abConfig : {abConfig}");
                // Logs the A/B value stored under "key", passing "defaultValue" as the default.
                Debug.Log("AbConfig:"+ LGSDKCore.AppLogService.GetAbConfig("key","defaultValue"));
                
            });
            LGAbsRealName.GlobalRealNameFailCallback = (error, errMsg) =>
            {
                Debug.Log($"RealNameVerified OnFail:{error},errMsg:{errMsg}");
            };
            LGAbsRealName.GlobalRealNameSuccessCallback = (isAdult) =>
            {
                Debug.Log("RealNameVerified onSuc isAdult:" + isAdult);
            };
            LGAbsRealName.GlobalAntiAddictionCallback = delegate(LGAntiAddictionResult result)
            {
                string antiAddictionLog = $"TriggerAntiAddiction 是否已经自动弹窗：{result.AutoPopup}" + $"-- CanPlayTime : {result.CanPlayTime}";
                // When the SDK reports that it has already shown its anti-addiction popup, the app
                // quits at once.
                if (result.AutoPopup) {
                    Application.Quit();
                }
            };
            // Init is called last, so every handler above is already in place when the SDK starts.
            NewOpenSDKCore.Init(delegate(LGInitSuccessInfo lgInitSuccessInfo)
            {
                Log.D("deviceID = " + lgInitSuccessInfo.DeviceID + "--installID =  " + lgInitSuccessInfo.InstallID + "--ssID = " + lgInitSuccessInfo.SsID + "--userUniqueID=" + lgInitSuccessInfo.UserUniqueID);
                Debug.Log("InitSuccess");
                // Global.adManager may still be null here, and in that case the reward-video
                // preload is skipped.
                if (Global.adManager != null) {
                    Global.adManager.LoadRewardVideo();
                }
            }, delegate(int errorCode, string errorMessage)
            {
                // A failed init is only logged here.
                string printLog = $"Init Fail errCode = {errorCode}, errMessage = {errorMessage}";
                Log.D(printLog);
                Debug.Log(printLog);
            });
        }
    }
}
