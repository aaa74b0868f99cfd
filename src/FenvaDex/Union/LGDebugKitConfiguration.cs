/*
 * Declares two language values starting at 1, so zero matches neither, and three preference key
 * strings.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public enum LanguageType
    {
        Chinese = 1,
        English = 2
    }

    public static class PlayerPreferenceConstant
    {
        public const string KeyLanguage = "language_key";
        
        public const string KeyOpenId = "key_open_id";

        public const string KeyMailState = "key_mail_state_";
    }
}
