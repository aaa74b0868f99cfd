/*
 * Holds ad position key strings for Android and iOS as two static classes of string constants with
 * matching member names, so code can pick the class for its platform and keep the same member
 * name. Each value has a platform prefix, the ad kind and an _ID suffix, with HORIZONTAL and
 * VERTICAL shortened to H and V.
 */
namespace FenvaDex.Union
{
    /// <summary>
    /// All twelve members are const, so their values are compiled into any assembly that uses them;
    /// changing a value means rebuilding those callers too.
    /// </summary>
    public static class AndroidAdPositionId
    {
        /// <summary>
        /// The full-screen, express full-screen, reward and express reward keys come in pairs, one
        /// H and one V value each.
        /// </summary>
        public const string FULL_SCREEN_VIDEO_HORIZONTAL_CODE = @"ANDROID_FULL_SCREEN_VIDEO_H_ID";
        public const string FULL_SCREEN_VIDEO_VERTICAL_CODE = @"ANDROID_FULL_SCREEN_VIDEO_V_ID";
        public const string EXPRESS_FULL_SCREEN_VIDEO_H_CODE = @"ANDROID_EXPRESS_FULL_SCREEN_VIDEO_H_ID";
        public const string EXPRESS_FULL_SCREEN_VIDEO_V_CODE = @"ANDROID_EXPRESS_FULL_SCREEN_VIDEO_V_ID";
        public const string REWARD_VIDEO_HORIZONTAL_CODE = @"ANDROID_REWARD_VIDEO_H_ID";
        
        public const string REWARD_VIDEO_VERTICAL_CODE = @"ANDROID_REWARD_VIDEO_V_ID";
        public const string EXPRESS_REWARD_VIDEO_H_CODE = @"ANDROID_EXPRESS_REWARD_VIDEO_H_ID";
        public const string EXPRESS_REWARD_VIDEO_V_CODE = @"ANDROID_EXPRESS_REWARD_VIDEO_V_ID";
        public const string NATIVE_BANNER_CODE = @"ANDROID_NATIVE_BANNER_ID";
        public const string NATIVE_EXPRESS_CODE = @"ANDROID_NATIVE_EXPRESS_ID";
        /// <summary>
        /// Splash has two separate keys, a plain one and a default one.
        /// </summary>
        public const string SPLASH_CODE = @"ANDROID_SPLASH_ID";
        public const string SPLASH_DEFAULT_CODE = @"ANDROID_SPLASH_DEFAULT_ID";
    }

    /// <summary>
    /// Member names match AndroidAdPositionId one to one; only the value prefix differs, IOS_
    /// instead of ANDROID_.
    /// </summary>
    public static class IosAdPositionId
    {
        public const string FULL_SCREEN_VIDEO_HORIZONTAL_CODE = @"IOS_FULL_SCREEN_VIDEO_H_ID";
        public const string FULL_SCREEN_VIDEO_VERTICAL_CODE = @"IOS_FULL_SCREEN_VIDEO_V_ID";
        public const string EXPRESS_FULL_SCREEN_VIDEO_H_CODE = @"IOS_EXPRESS_FULL_SCREEN_VIDEO_H_ID";
        public const string EXPRESS_FULL_SCREEN_VIDEO_V_CODE = @"IOS_EXPRESS_FULL_SCREEN_VIDEO_V_ID";
        public const string REWARD_VIDEO_HORIZONTAL_CODE = @"IOS_REWARD_VIDEO_H_ID";
        public const string REWARD_VIDEO_VERTICAL_CODE = @"IOS_REWARD_VIDEO_V_ID";
        public const string EXPRESS_REWARD_VIDEO_H_CODE = @"IOS_EXPRESS_REWARD_VIDEO_H_ID";
        public const string EXPRESS_REWARD_VIDEO_V_CODE = @"IOS_EXPRESS_REWARD_VIDEO_V_ID";
        public const string NATIVE_BANNER_CODE = @"IOS_NATIVE_BANNER_ID";
        public const string NATIVE_EXPRESS_CODE = @"IOS_NATIVE_EXPRESS_ID";
        public const string SPLASH_CODE = @"IOS_SPLASH_ID";
        public const string SPLASH_DEFAULT_CODE = @"IOS_SPLASH_DEFAULT_ID";
    }
}
