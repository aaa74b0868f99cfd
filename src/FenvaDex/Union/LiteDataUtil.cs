/*
 * Stores small local settings in PlayerPrefs: the language, an open ID, and per-mail read flags
 * saved as 1 or 0.
 */
using UnityEngine;

namespace FenvaDex.Union {
    //本地存储工具类
    public static class LiteDataUtil {
        public static LanguageType GetLanguageType() {
            // With nothing stored, the language defaults to Chinese.
            return (LanguageType) PlayerPrefs.GetInt(StringKeyDefine.KEY_LANGUAGE, (int) LanguageType.Chinese);
        }

        public static void SetLanguageType(LanguageType languageType) {
            PlayerPrefs.SetInt(StringKeyDefine.KEY_LANGUAGE, (int) languageType);
        }

        public static void SetOpenId(string openId) {
            PlayerPrefs.SetString(StringKeyDefine.KEY_OPEN_ID, openId);
        }

        public static string GetOpenId() {
            // Returns an empty string when no open ID has been saved.
            return PlayerPrefs.GetString(StringKeyDefine.KEY_OPEN_ID, string.Empty);
        }

        public static bool IsReadMail(int id) {
            // Each mail gets its own key, the mail-state prefix followed by the ID, so mail 7 uses
            // the prefix plus "7".
            return GetBool(StringKeyDefine.KEY_MAIL_STATE + id);
        }

        public static void SetMailHaveRead(int id) {
            SetBool(StringKeyDefine.KEY_MAIL_STATE + id, true);
        }

        private static void SetBool(string key, bool result) {
            PlayerPrefs.SetInt(key, result ? 1 : 0);
        }

        private static bool GetBool(string key, bool defaultValue = false) {
            // Only a stored 1 counts as true; any other number reads as false.
            return PlayerPrefs.GetInt(key, (defaultValue ? 1 : 0)) == 1 ? true : false;
        }
    }
}
