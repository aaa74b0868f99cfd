/*
 * Tests Application.platform for the Android or iPhone player; in the editor or on other platforms
 * both return false.
 */
using UnityEngine;

namespace FenvaDex.Union {
    public static class PlatformUtil {
        public static bool IsAndroid() {
            return Application.platform == RuntimePlatform.Android;
        }

        public static bool IsIos() {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
