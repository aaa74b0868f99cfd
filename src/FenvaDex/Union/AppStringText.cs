/*
 * Builds display text about the SDK: a version label with its dots removed, and a description
 * chosen by the stored language setting.
 */
using System;
using LGSDK.Mediation.DevKit;
using LGSDKDevKit;
using UnityEngine;

namespace FenvaDex.Union {
    public static class AppStringText {
        /// <summary>
        /// A version string a.b.c becomes "SDK abc".
        /// </summary>
        public static readonly string SdkVersion = "SDK " + LGSDKDevKitGlobal.CurrentSdkVersion.Replace(".", string.Empty);

        public static string SdkDescription {
            get {
                if (IsChinese()) {
                    return "功能测试";
                } else {
                    return "FUNCTION TEST";
                }
            }
        }

        private static bool IsChinese() {
            return LiteDataUtil.GetLanguageType() == LanguageType.Chinese;
        }
    }
}
