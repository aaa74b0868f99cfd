/*
 * Keeps a process-wide debug flag in a static field; it starts false.
 */
using UnityEngine;

namespace FenvaDex.Union {
    public static class GlobalUtil {
        private static bool isDebug;

        public static bool IsDebug {
            get => isDebug;
            set => isDebug = value;
        }
    }
}
