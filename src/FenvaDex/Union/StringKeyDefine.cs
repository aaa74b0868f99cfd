/*
 * Re-exports three player-preference key constants from PlayerPreferenceConstant under the KEY_
 * names used in this namespace.
 */
namespace FenvaDex.Union {
    public static class StringKeyDefine {
        public const string KEY_LANGUAGE = PlayerPreferenceConstant.KeyLanguage;
        public const string KEY_OPEN_ID = PlayerPreferenceConstant.KeyOpenId;
        public const string KEY_MAIL_STATE = PlayerPreferenceConstant.KeyMailState;
    }
}
